/*
 * Sets every listed rotator's anglePerSecond to targetSpeed when started and finishes at once. Its
 * save data stores, for each rotator, the transform, the current speed and whether the target
 * speed was already applied.
 */
using UnityEngine;

public class CtrlFiniteChangeRotatorSpeed : CtrlFinite, ISavableObject
{
	public CtrlRotator[] rotatorControllers;
	public float targetSpeed;

	public override void started ()
	{
		foreach (CtrlRotator rs in rotatorControllers)
		{
			rs.anglePerSecond = targetSpeed;
		}

		finish();
	}

	public override void ticked ()
	{
	}

	#region ISavableObject implementation
	public override SaveData getSaveObject ()
	{
		SaveData saveData = base.getSaveObject();

		// Keys are built from the array position, so loading only matches up if rotatorControllers
		// keeps the same order and count as when saved.
		int counter = 0;
		foreach (CtrlRotator rs in rotatorControllers)
		{
			// Save transformation
			saveData.addTransformData("rot_" + counter, rs.gameObject, false);

			// Save current speed
			saveData.addData("rot_" + counter + "_speed", rs.currentSpeed);

			// Was target speed already set?
			if(rs.anglePerSecond == targetSpeed)
			{
				// The flag is an exact float equality test against targetSpeed.
				saveData.addData("rot_" + counter + "_Tspeed", true);
			}
			else
			{
				saveData.addData("rot_" + counter + "_Tspeed", false);
			}

			counter ++;
		}

		return saveData;
	}

	public override void setLoadedData (SaveData loadedData)
	{
		base.setLoadedData(loadedData);
		int counter = 0;
		foreach (CtrlRotator rs in rotatorControllers)
		{
			// Load transformation
			loadedData.getTransformData("rot_" + counter, rs.gameObject, false);

			// Load current speed
			rs.currentSpeed = (float)loadedData.getData("rot_" + counter + "_speed");

			// Was targetSpeed already set?
			if((bool)loadedData.getData("rot_" + counter + "_Tspeed"))
			{
				// When the flag is false, anglePerSecond is left as it was.
				rs.anglePerSecond = targetSpeed;
			}

			counter ++;
		}
	}
	#endregion
}
