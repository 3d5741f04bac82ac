using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Stack of load ids with the bottom first. The last entry is the top load.
/// </summary>
public class CraneNode : PathNode, ISavableObject {
	
	[SerializeField]
	[HideInInspector]
	private string _guidintern=string.Empty;
	public string guid { get { return _guidintern; } set { _guidintern = value; } }
	
	private Crane crane;
	
	public float groundHeight = 8.5f;
	/// <summary>
	/// Holds ids from crane.getLoadID, not references, so the stack saves as plain ints.
	/// </summary>
	public List<int> loadStack=new List<int>();
	public float stackHeight;
	
	/// <summary>
	/// crane must be set before Start, because calcStackHeight resolves every id through it.
	/// </summary>
	public void setCrane(Crane inCrane) {
		crane=inCrane;
	}
	
	public void Start() {
		calcStackHeight();
	}
		
	/// <summary>
	/// Adds the load to the stack.
	/// </summary>
	/// <param name='load'>
	/// Load.
	/// </param>
	public void addLoad(CraneLoad load) {
		loadStack.Add(crane.getLoadID(load));
		calcStackHeight();
		checkPileEmUpAchievement();
	}
	
	/// <summary>
	/// Reference to the load on top of the stack and removes it from the stack.
	/// </summary>
	/// <returns>
	/// CraneLoad Reference
	/// </returns>
	public CraneLoad takeLoad() {
		if (loadStack.Count>0) {
			CraneLoad load = crane.getLoad(loadStack[loadStack.Count-1]);
			loadStack.RemoveAt(loadStack.Count-1);
			calcStackHeight();
			return load;
		}
		return null;
	}
	
	/// <summary>
	/// Returns the load on top of the stack withoud taking it.
	/// </summary>
	/// <returns>
	/// The top load.
	/// </returns>
	public CraneLoad getTopLoad() {
		if (loadStack.Count>0) {
			return crane.getLoad(loadStack[loadStack.Count-1]);
		}
		return null;
	}
	
	/// <summary>
	/// Determines whether this stack has a load.
	/// </summary>
	/// <returns>
	/// True if has load.
	/// </returns>
	public bool hasLoad() {
		return loadStack.Count>0;
	}
	
	private void checkPileEmUpAchievement() {
		int count=0;
		foreach (int id in loadStack) {
			CraneLoad load=crane.getLoad(id);
			if (load!=null) {
				count++;
			}
		}
		// Only ids that resolve to a load are counted. The achievement fires at four or more.
		if (count>3) {
			AchievementController.getInstance().achievementPileEmUp.doAchievement();
		}
	}
	
	private void calcStackHeight() {
		// Sums the heights of the loads that resolve; loads of height 1 and 1.5 give 2.5.
		stackHeight=0f;
		foreach (int load in loadStack){
			CraneLoad l = crane.getLoad(load);
			if (l!=null) {
				stackHeight+=l.height;
			}
		}
	}
	
	#region implemented methods
	/// <summary>
	/// Gets the save object.
	/// </summary>
	/// <returns>
	/// The save object.
	/// </returns>
	public SaveData getSaveObject() {
		// Writes loadStackCount, loadID_i and load_i. setLoadedData reads the same keys.
		SaveData save = new SaveData();
		save.addData("loadStackCount",loadStack.Count);
		for (int i=0;i<loadStack.Count;i++) {
			save.addData("loadID_"+i,loadStack[i]);
		}
		for (int i=0;i<loadStack.Count;i++) {
			// Every id must resolve to a load here, or the gameObject access throws.
			save.addTransformData("load_"+i,crane.getLoad(loadStack[i]).gameObject,true);
		}
		return save;
	}

	/// <summary>
	/// Sets the loaded data.
	/// </summary>
	/// <param name='loadedData'>
	/// Loaded data.
	/// </param>
	public void setLoadedData(SaveData loadedData) {
		// Replaces the stack rather than merging into it.
		loadStack=new List<int>();
		int count = (int)loadedData.getData("loadStackCount");
		for (int i=0; i<count; i++) {
			loadStack.Add((int)loadedData.getData("loadID_"+i));
		}
		for (int i=0;i<loadStack.Count;i++) {
			// Each load is moved under this node's parent before its saved transform is applied.
			crane.getLoad(loadStack[i]).transform.parent=this.transform.parent;
			loadedData.getTransformData("load_"+i,crane.getLoad(loadStack[i]).gameObject,true);
		}
		calcStackHeight();
	}
	#endregion
	
}
