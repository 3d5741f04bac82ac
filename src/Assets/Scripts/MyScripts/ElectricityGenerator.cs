/*
 * Holds a generator's configuration and live state: receivers with their start and stop chains,
 * the active receiver index, the power level and the meter textures. Only the power level and the
 * current receiver are saved and restored.
 */
using UnityEngine;

[System.Serializable]
public class ERElement
{
	public ElectricityReceiver electricityReceiver;
	public CtrlFinite startActionChain;
	public CtrlFinite stopActionChain;
}

public class ElectricityGenerator : MonoBehaviour, ISavableObject
{
	#region ISavableObject implementation
	public string guid
	{
		get { return _guidintern; }
		set { _guidintern = value; }
	}
	[HideInInspector, SerializeField] private string _guidintern = string.Empty;
	#endregion

	public ERElement[] electricityReceivers;
	/// <summary>
	/// Index into electricityReceivers.
	/// </summary>
	public int currentReceiver = 0;
	public int powerLevel = 1;
	
	// Electricity Meter
	public Material powerDisplayMaterial;
	/// <summary>
	/// Entry i is shown for power level i+1.
	/// </summary>
	public Texture2D[] powerTextures;
	
	#region ISavableObject implementation
	public SaveData getSaveObject ()
	{
		SaveData saveData = new SaveData();
		saveData.addData("powerLevel", powerLevel);
		saveData.addData("currentReceiver", currentReceiver);
		return saveData;
	}

	public void setLoadedData (SaveData loadedData)
	{
		powerLevel = (int)loadedData.getData("powerLevel");
		currentReceiver = (int)loadedData.getData("currentReceiver");
	}
	#endregion
}
