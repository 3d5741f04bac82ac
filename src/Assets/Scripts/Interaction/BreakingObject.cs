/*
 * Breaks the object on its first collision and keeps that state across save and load. A collision
 * hides the whole object, moves the broken object to the whole one's position and shows it, then
 * passes objectBrokenChain to Manager.hookTriggerController. chainHooked records that the break
 * has happened. When it is set, getSaveObject stores each child transform of the broken object,
 * and setLoadedData restores them and swaps the two objects again.
 */
using UnityEngine;

public class BreakingObject : MonoBehaviour, ISavableObject {
	
	public GameObject breakingObjectWhole;
	public GameObject breakingObjectBroken;
	public CtrlFinite objectBrokenChain;
	private bool chainHooked;

	[HideInInspector]
	[SerializeField]
	private string _guidintern = string.Empty; ///<private-Feld, für die guid-Eigenschaft.
	
	///<summary>
	///Eigenschaft für die GUID. Kann implizit zugewiesen werden, falls eine implementiert wurde.
	///</summary>
	public string guid{ 
		get{return _guidintern;}
		set{_guidintern = value;}
	}
	
	public void OnCollisionEnter(Collision collision){
		if(breakingObjectWhole != null){
			breakingObjectWhole.SetActive(false);
		}
		if(breakingObjectBroken != null){
			breakingObjectBroken.transform.position = breakingObjectWhole.transform.position;
			breakingObjectBroken.SetActive(true);
		}

		if(objectBrokenChain != null){
			// Later collisions find chainHooked set, so the chain is hooked only once.
			if(!chainHooked){
				Manager.hookTriggerController(objectBrokenChain);
			}
		}
		// This is set even without a chain, because saving and loading use it as the broken flag.
		chainHooked = true;
	}
	
	///<summary>
	///Methode um Speicher-Objekt zurückzugeben.
	///<param name="">Speicher-Objekt.</param>
	///</summary>
	public SaveData getSaveObject(){
		SaveData t_saveStorage = new SaveData();
		t_saveStorage.addData("chainHooked", chainHooked);
		
		if(chainHooked){
			
			Transform[] transforms = breakingObjectBroken.GetComponentsInChildren<Transform>();
			int i = 0;
			foreach(Transform tr in transforms){
				
				if(tr != null){
					// Keys run "bO_0", "bO_1" and so on in child order, so loading needs the same
					// hierarchy.
					t_saveStorage.addTransformData("bO_" + i, tr.gameObject);
					i++;
				}
			}
		}
		
		return t_saveStorage;
	}
	
	///<summary>
	///Methode um Speicher-Objekt zu oeffnen.
	///<param name=loadedData"">Speicher-Objekt.</param>
	///</summary>
	public void setLoadedData(SaveData loadedData){
		chainHooked = (bool)loadedData.getData("chainHooked");
		if(chainHooked){
			// The broken object is shown before its children are collected, so the lookup matches
			// the one made at save time.
			breakingObjectBroken.SetActive(true);
			
			Transform[] transforms = breakingObjectBroken.GetComponentsInChildren<Transform>();
			int i = 0;
			foreach(Transform tr in transforms){
				if(tr != null){
					loadedData.getTransformData("bO_" + i, tr.gameObject);
					i++;
				}
			}
			breakingObjectWhole.SetActive(false);
		}
	}
}
