/*
 * Adds changeAmount to a generator's power level once when started, then finishes immediately.
 */
using UnityEngine;

public class CtrlFiniteChangeGeneratorPower : CtrlFinite
{
	public ElectricityGenerator electricityGenerator;
	public int changeAmount = 1;

	public override void started ()
	{
		// Generator found?
		if(electricityGenerator != null)
		{
			// Change power
			electricityGenerator.powerLevel += changeAmount;
			// Clamps at zero, so level 1 with changeAmount -3 ends at 0, not -2.
			electricityGenerator.powerLevel = Mathf.Max(electricityGenerator.powerLevel, 0);
		}

		finish();
	}

	public override void ticked ()
	{
	}
}
