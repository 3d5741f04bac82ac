/*
 * Stores a movement vector set from outside and passes it to the Walker about updatesPerSecond
 * times per second, then clears it, so the vector must be set again before each update. Whenever
 * the child Animation is not playing, it asks the player for the idle animation.
 */
using UnityEngine;

public class CtrlPlayerMovement : CtrlBase
{
	public Walker walkerComponent;
    private UnityEngine.Animation _animationComponent;
	
	public float updatesPerSecond = 100;
	private float timeSinceUpdate;
	private Vector3 movementVector = Vector3.zero;
	
	public void setMovementVector(Vector3 vector)
	{
		movementVector = vector;
	}
	
	public void Awake()
	{
		Manager.playerMovementController = this; //#SingletonHack

		Manager.playerControllers.Add(this);
		
		if(walkerComponent == null)
		{
			walkerComponent = GetComponent<Walker>();
		}
        _animationComponent = GetComponentInChildren<UnityEngine.Animation>();
	}
	
	public override void ticked()
	{
		timeSinceUpdate += Time.deltaTime;
		
		if(timeSinceUpdate > 1.0f/updatesPerSecond)
		{
			// The time step passed to walk is clamped to 0.1 s, so a long gap between updates
			// never hands the walker more than 0.1 s at once.
			walkerComponent.walk(movementVector, Mathf.Clamp(timeSinceUpdate, 0f, 0.1f));
			timeSinceUpdate = 0;
			movementVector = Vector3.zero;
		}

        if (_animationComponent != null && !_animationComponent.isPlaying)
        {
            Manager.player.playAnimation("idle");
        }
	}
	
	public override void stopped()
	{
		walkerComponent.stopWalking();
	}
}
