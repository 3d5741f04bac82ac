using UnityEngine;

public class ElectricityReceiver : MonoBehaviour
{
	/// <summary>
	/// 0 means unpowered. Any level change indexes one of the chain arrays, so they must not be
	/// empty.
	/// </summary>
	public int powerLevel = 0;
	
	//--Action Chains for different levels
	// Usage: power level - 1
	public CtrlFinite[] startActionChains;
	// Usage: power level - 1
	public CtrlFinite[] stopActionChains;
}
