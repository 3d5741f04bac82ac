/*
 * Drives a rotator from the player's walking direction. Each tick, the angle between
 * positiveWalkDirection and the player's move direction sets the rotator's speed and sign.
 * Entering or leaving that motion fires the start or stop chain once. The rotator only ticks
 * between started and stopped, and the rotating flag and the rotator's ticking state are saved.
 */
using UnityEngine;

public class CtrlWalkWheel : CtrlBase, ISavableObject
{
	#region ISavableObject implementation
	public string guid 
	{
		get { return _guidintern; }
		set { _guidintern = value; }
	}
	[SerializeField, HideInInspector] private string _guidintern = string.Empty;
	#endregion

	public Vector3 positiveWalkDirection = Vector3.right;
	public CtrlRotator controlledRotator;
	public float maximumSpeed = 1;

	public CtrlFinite startRotationChain;
	public CtrlFinite stopRotationChain;

	private Character _steeringCharacter;
	private bool _rotating;

	public void Awake()
	{
		// The player is captured in Awake, so Manager.player must already exist when this
		// component wakes.
		_steeringCharacter = Manager.player;

		controlledRotator.anglePerSecond = 0;
		controlledRotator.isTicking = false;
		isTicking = false;
	}

	public void Start()
	{
		Manager.playerControllers.Add(this);
	}

	public override void started ()
	{
		controlledRotator.isTicking = true;
	}
	
	public override void ticked ()
	{
		// Angles between 40 and 140 degrees count as not walking along the axis, so sideways
		// movement stops the wheel.
		if(_steeringCharacter.isMoving && Mathf.Abs(Vector3.Angle(positiveWalkDirection, _steeringCharacter.moveDirection) - 90) > 50)
		{
			// Start rotating?
			if(! _rotating)
			{
				startRotating();
			}

			// An angle of 0 gives -maximumSpeed and 180 gives +maximumSpeed. At 150 the result is
			// (60/90) = two thirds of maximumSpeed.
			controlledRotator.anglePerSecond = ((Vector3.Angle(positiveWalkDirection, _steeringCharacter.moveDirection) - 90) / 90) * maximumSpeed;
		}
		else
		{
			// Stop rotating?
			if(_rotating)
			{
				stopRotating();
			}

			controlledRotator.anglePerSecond = 0;
		}
	}
	
	public override void stopped ()
	{
		// Is there something running?
		if(_rotating)
		{
			stopRotating();
		}

		controlledRotator.isTicking = false;
	}

	private void startRotating()
	{
		// Start chain set?
		if(startRotationChain != null)
		{
			Manager.hookTriggerController(startRotationChain);
		}

		_rotating = true;
	}

	private void stopRotating()
	{
		// Stop chain set?
		if(stopRotationChain != null)
		{
			Manager.hookTriggerController(stopRotationChain);
		}

		_rotating = false;
	}

	#region ISavableObject implementation
	public SaveData getSaveObject ()
	{
		SaveData saveData = new SaveData();

		saveData.addData("rotating", _rotating);

		saveData.addData("rotatorTicking", controlledRotator.isTicking);

		return saveData;
	}

	public void setLoadedData (SaveData loadedData)
	{
		if(loadedData.hasKey("rotating"))
		{
			_rotating = (bool)loadedData.getData("rotating");
			
			// rotatorTicking is only read when the rotating key exists, since getSaveObject always
			// writes both keys together.
			controlledRotator.isTicking = (bool)loadedData.getData("rotatorTicking");
		}
	}
	#endregion
}
