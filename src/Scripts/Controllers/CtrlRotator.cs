//**************************************
//
// Rotates objects at a speed
//
//**************************************
using UnityEngine;

public class CtrlRotator : CtrlBase
{
	//References
	public Transform rotationPivot;
	
	//Attributes
	public Vector3 rotationAxis = Vector3.up;
	public float anglePerSecond = 10; //deg/sec
	public float angleAcceleration = 10; //deg/sec^2/sec
	public float minimumSpeed = 0.1f;
	public float currentSpeed;
	public bool allowNegative;
	
	//runtime
	bool stopping;
	float stoppingStartSpeed;
	float stoppingAngleDistance;
	float stoppingAngleProgress;
	Quaternion startRotation = Quaternion.identity;
	Vector3 startForwardVector = Vector3.zero;
	
	
	public void Start()
	{
		Manager.effectControllers.Add(this);
		
		startRotation = rotationPivot.localRotation;
		startForwardVector = rotationPivot.transform.forward;
	}
	
	public override void ticked()
	{
		// The stopping phase starts only when the target speed falls below minimumSpeed, no stop
		// is already running and negative speeds are off. It then coasts the pivot back to
		// startRotation.
		if(anglePerSecond < minimumSpeed && !stopping && !allowNegative)
		{
			//If we dropped below the minimum speed and are not currently stopping, calculate some properties for a stopping phase
			stoppingStartSpeed = currentSpeed;
			
			//Calculate clockwise or counter clockwise
			Vector3 rot_dir = Vector3.Cross(startForwardVector, rotationPivot.transform.forward).normalized;
			if(rot_dir != rotationPivot.transform.up)
			{
				// The stop always travels one full turn plus or minus the current offset from the
				// start. With the pivot 30 degrees off, that is 390 or 330 degrees.
				stoppingAngleDistance = 360 + Quaternion.Angle(startRotation, rotationPivot.localRotation);
			}
			else
			{
				stoppingAngleDistance = 360 - Quaternion.Angle(startRotation, rotationPivot.localRotation);
			}
			
			stoppingAngleProgress = 0;
			stopping = true;
		}
		else if(anglePerSecond > minimumSpeed)
		{
			//If we raised our speed above the minimum value while, turn off the stopping phase
			stopping = false;
		}
		
		
		//Calculate regular speed or stopping speed, use liner lerp over a set timestep
		if(!stopping)
		{
			if(angleAcceleration > 0)
			{
				currentSpeed = Mathfx.Coserp(currentSpeed, anglePerSecond, angleAcceleration * Time.deltaTime);
			}
			else
			{
				currentSpeed = anglePerSecond;
			}
		}
		else
		{
			// Speed eases from stoppingStartSpeed to 0 as progress goes from 0 to the stopping
			// distance.
			currentSpeed = Mathf.Lerp(stoppingStartSpeed, 0, HelperFunctions.smoothMovement(SmoothType.SQUARED, 0, 1, stoppingAngleProgress/stoppingAngleDistance));
			stoppingAngleProgress += currentSpeed * Time.deltaTime * Mathf.Rad2Deg;
		
			//*** HACK ***
			//Cant get this to guarantee the ending is exact position, so we'll just force it
			if(currentSpeed <= 0.001f)
			{
				// Setting anglePerSecond to 0 keeps it below minimumSpeed, so a later tick cannot
				// start a new stopping phase.
				rotationPivot.localRotation = startRotation;
				anglePerSecond = 0;
				currentSpeed = 0;
			}
			//************
		}
		
		//Spin around
		if(currentSpeed > 0 || allowNegative)
		{
			// With allowNegative, zero and negative speeds still rotate, so the pivot can turn the
			// other way.
			rotationPivot.RotateAroundLocal(rotationAxis, currentSpeed * Time.deltaTime);
		}
	}
}
