/*
 * Lets a GameObject's transform be saved and restored. It gives the save system a SaveData filled
 * from its own GameObject, and on load passes the stored data back to be written onto that
 * GameObject. The guid is serialized but hidden in the inspector.
 */
using UnityEngine;

public class SaveTransfomData : MonoBehaviour, ISavableObject
{
	[HideInInspector, SerializeField] string _guidintern = string.Empty;
	public string guid {
		set {
			_guidintern = value; 
		} get  {
			return _guidintern; 
		}
	}
	
	public SaveData getSaveObject()
	{
		SaveData data = new SaveData();
		data.addTransformData(this.gameObject);
		return data;
	}
	
	public void setLoadedData(SaveData loadedData)
	{
		loadedData.getTransformData(this.gameObject);
	}
}
