using UnityEngine;

/// <summary>
/// Keys written in getSaveObject must match the ones read in setLoadedData, and the casts there
/// expect the same types: string and int.
/// </summary>
public class ExampleData : MonoBehaviour, ISavableObject
{
	
	// Needed for savesystem
	[SerializeField, HideInInspector]
    string _guidintern = string.Empty;
	
	/// <summary>
	/// [PRIVAT (unity-modifier) ] A unique ID for the object, generated randomly.
	/// NEVER change this value! It is required for creating unique save keys.
	/// </summary>
	public string guid
	{
		get { return _guidintern; }
		set { _guidintern = value; }
	}
	
	// Data to be saved
	public string testString = "sampletext";
	public int testInt = 42;
	
	/// <summary>
	/// Packaging the object into a SaveData-Object.
	/// </summary>
	/// <returns>
	/// Packaged SaveData-Object.
	/// </returns>
	public SaveData getSaveObject()
	{
		SaveData data = new SaveData();
		data.addData("testString",this.testString);
		data.addData("testInt", this.testInt);

		return data;
	}
	
	/// <summary>
	/// Unpacking the object
	/// </summary>
	/// <param name="loadedData">The SaveData-Object</param>
	public void setLoadedData(SaveData loadedData)
	{
		this.testString = (string)loadedData.getData("testString");
		// The int cast throws if the key is missing, because getData then returns null.
		this.testInt = (int)loadedData.getData("testInt");
	}
}
