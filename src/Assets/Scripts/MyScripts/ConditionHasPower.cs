using UnityEngine;

public class ConditionHasPower : ConditionItem
{
	public ElectricityReceiver checkingReceiver;
	
	// Method for condition
	internal override bool check ()
	{
		// Checking receiver sucessfull set?
		if(checkingReceiver != null)
		{
			// Check for power
			return (checkingReceiver.powerLevel > 0);
		}
		
		// A missing receiver is logged and counts as unpowered, so the condition fails.
		Manager.logger.error("No Electricity Receiver to check Condition!", this);
		return false;
	}
}
