using UnityEngine;

//Is able to shake on the spot without moving on its own.
public class ShakingObject : CtrlBase {

	/// <summary>
	/// Also caps the lerp factor, because timer resets near actualInterval: with 0.5 each shake
	/// moves only about halfway to its target.
	/// </summary>
	public float shakeSpeed = 0.5f; //The speed the object will be shaking.
	public float shakeInterval = 0.05f; //The interval that the object will be shaking.
	/// <summary>
	/// Integer Random.Range excludes the maximum, so with 10 each axis offset is -10 to 9 degrees.
	/// </summary>
	public int shakeMaxRotation = 10; //The maximum amount that the object will rotate.

	private float timer; //Timer that counts the time between shakes.
	private float actualSpeed; //Speed that the object is currently moving in.
	/// <summary>
	/// Divisor of the lerp factor, so it must stay above zero.
	/// </summary>
	private float actualInterval; //The time that the current interval would last.
	/// <summary>
	/// Every new target is an offset from this rotation, so the shaking does not drift away from
	/// it.
	/// </summary>
	private Quaternion startRotation; //The start rotation of the object.
	private Quaternion lastRotation; //The last rotation the object was heading to.
	private Quaternion nextRotation; //The next rotation the object will head to.

	///<summary>
	///Manager and other objects reference for later use.
	///</summary>
	public void Start(){
		Manager.effectControllers.Add (this);
		startRotation = this.gameObject.transform.localRotation;
		lastRotation = startRotation;
		nextRotation = startRotation;
		actualSpeed = shakeSpeed;
		// Starts with the unvaried values so the first tick already has an interval.
		actualInterval = shakeInterval;
	}

	///<summary>
	///Life cycle counter, called by manager.
	///</summary>
	public override void ticked(){
		//Shake the object gradually from lastRotation to nextRotation with the actual speed.
		this.gameObject.transform.localRotation = Quaternion.Lerp(lastRotation, nextRotation, actualSpeed * timer / actualInterval);

		//If the timer is greater then the current interval, create a new shake.
		if(timer > actualInterval){
			//lastRotation will be the current rotation of the object.
			lastRotation = this.gameObject.transform.localRotation;
			//nextRotation will be the the start rotation including the generated random values with the effect of shaking the object.
			nextRotation = Quaternion.Euler(new Vector3(startRotation.eulerAngles.x + UnityEngine.Random.Range(0, 2 * shakeMaxRotation) - shakeMaxRotation,
			                                            startRotation.eulerAngles.y + UnityEngine.Random.Range(0, 2 * shakeMaxRotation) - shakeMaxRotation,
			                                            startRotation.eulerAngles.z + UnityEngine.Random.Range(0, 2 * shakeMaxRotation) - shakeMaxRotation));
			//Adds random values to both the actualSpeed and the actualInterval.
			actualSpeed = shakeSpeed + (UnityEngine.Random.Range(0f, shakeSpeed/5) - (shakeSpeed/10));
			// Speed and interval each vary by up to ±10% per shake. With shakeInterval 0.05 this
			// gives 0.045 to 0.055 seconds.
			actualInterval = shakeInterval + (UnityEngine.Random.Range(0f, shakeInterval/5) - (shakeInterval/10));
			//Restart the timer.
			timer = 0;
		}
		else{
			//If the timer has not reached the interval yet, add the amount of time the last frame took.
			timer = timer + Time.deltaTime;
		}
	}

}
