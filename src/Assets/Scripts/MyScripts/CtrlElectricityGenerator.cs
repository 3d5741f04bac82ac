using UnityEngine;

/// <summary>
/// Each tick, applies the generator's selected receiver and power level to the receivers and the
/// meter, firing action chains when either changes.
/// </summary>
public class CtrlElectricityGenerator : CtrlBase
{
	public ElectricityGenerator electricityGenerator;
	
	private int currentReceiver = -1;
	/// <summary>
	/// Starts at -1 so the first tick pushes the generator's level to the receiver and the meter.
	/// </summary>
	private int currentPowerLevel = -1;
	
	public void Start()
	{
		Manager.nscControllers.Add(this);
		// Copied at start so the first tick fires no receiver switch, only the power push.
		currentReceiver = electricityGenerator.currentReceiver;
	}
	
	/// <summary>
	/// The receiver switch runs first, so a power change in the same tick goes to the newly
	/// selected receiver.
	/// </summary>
	public override void ticked ()
	{
		// Receiver switched?
		if(currentReceiver != electricityGenerator.currentReceiver)
		{
			// Stop current receiver and start new one
			receiverChange(electricityGenerator.currentReceiver);
		}
		
		// PowerLevel changed?
		if(currentPowerLevel != electricityGenerator.powerLevel)
		{
			// Changed power on receiver
			changeReceiverPower(electricityGenerator.electricityReceivers[currentReceiver].electricityReceiver, electricityGenerator.powerLevel);
			
			// Changed power on display
			changeElectricityMeter();
			
			// Pass powerlevel
			currentPowerLevel = electricityGenerator.powerLevel;
		}
	}
	
	/// <summary>
	/// The old receiver is powered down and its stop chain hooked before currentReceiver moves to
	/// the new index.
	/// </summary>
	private void receiverChange(int newReceiver)
	{
		// Reset current Receiver
		changeReceiverPower(electricityGenerator.electricityReceivers[currentReceiver].electricityReceiver, 0);
		// Hook stopActionController
		Manager.hookTriggerController(electricityGenerator.electricityReceivers[currentReceiver].stopActionChain);
		
		// Set new Receiver
		changeReceiverPower(electricityGenerator.electricityReceivers[newReceiver].electricityReceiver, electricityGenerator.powerLevel);
		// Hook startActionController
		Manager.hookTriggerController(electricityGenerator.electricityReceivers[newReceiver].startActionChain);
		
		// Save receiver as current
		currentReceiver = newReceiver;
	}
	
	private void changeElectricityMeter()
	{
		// The texture index is level - 1, so level 3 shows powerTextures[2]. Level 0 or a level
		// past the array leaves the meter as it is.
		if(electricityGenerator.powerLevel > 0 && electricityGenerator.powerTextures.Length >= electricityGenerator.powerLevel && electricityGenerator.powerDisplayMaterial != null)
		{
			electricityGenerator.powerDisplayMaterial.mainTexture = electricityGenerator.powerTextures[electricityGenerator.powerLevel - 1];
		}
	}
	
	/// <summary>
	/// Fires one chain for the target level and stores that level on the receiver. Level 0 picks
	/// from stopActionChains by the receiver's previous level. Other levels pick from
	/// startActionChains. Levels above the array length use the last entry: level 5 with 3 chains
	/// fires index 2. The array used must not be empty.
	/// </summary>
	public static void changeReceiverPower(ElectricityReceiver r, int powerLevel)
	{
		int startPower;

		// Is it a stop?
		if(powerLevel == 0)
		{
			startPower = r.stopActionChains.Length;
		
			// Do start action?
			if(r.powerLevel > startPower)
			{
				// Start action
				Manager.hookTriggerController(r.stopActionChains[startPower -1]);
			}
			// Do stop action
			else
			{
				// Stop action
				Manager.hookTriggerController(r.stopActionChains[Mathf.Max(r.powerLevel - 1, 0)]);
			}
		}
		else
		{
			startPower = r.startActionChains.Length;
		
			// Do start action?
			if(powerLevel > startPower)
			{
				// Start action
				Manager.hookTriggerController(r.startActionChains[startPower -1]);
			}
			// Do stop action
			else
			{
				// Stop action
				Manager.hookTriggerController(r.startActionChains[Mathf.Max(powerLevel - 1, 0)]);
			}
		}
	
		// Set last, because the stop branch reads the previous level.
		r.powerLevel = powerLevel;
	}
}
