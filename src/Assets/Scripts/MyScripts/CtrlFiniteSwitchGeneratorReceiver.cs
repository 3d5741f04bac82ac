/*
 * Advances a generator's current receiver by one when started, wrapping to 0 after the last one
 * (with three receivers, 2 becomes 0), then finishes.
 */
using UnityEngine;

public class CtrlFiniteSwitchGeneratorReceiver : CtrlFinite
{
	public ElectricityGenerator electricityGenerator;

	public override void started ()
	{
		// Generator found?
		if(electricityGenerator != null)
		{
			// Change receiver
			electricityGenerator.currentReceiver = (electricityGenerator.currentReceiver + 1 < electricityGenerator.electricityReceivers.Length ? electricityGenerator.currentReceiver + 1 : 0);
		}
		
		finish();
	}

	public override void ticked ()
	{
	}
}
