/*
 * Tracks the current playthrough's ID, start time and saved flag, and hands them to the save
 * system as a SaveData. The last object to run Awake becomes the static instance. newPlaythrough
 * starts fresh values with the flag cleared. getSaveObject writes the flag as true, so once that
 * save is loaded, getSaved reports true.
 */
using UnityEngine;
using System;

public class PlaythroughTracker : MonoBehaviour, ISavableObject {
	int _currentID;
	int _startTime;
	bool _saved;
	
	[SerializeField, HideInInspector]
    string _guidintern = string.Empty;
	
	/// <summary>
	/// A unique ID for the object, generated randomly.
	/// NEVER change this value! It is required for creating unique save keys.
	/// </summary>
	public string guid
	{
		get { return _guidintern; }
		set { _guidintern = value; }
	}

	static PlaythroughTracker _instance = null;

	void Awake(){
		_instance = this;
	}

	public static PlaythroughTracker getInstance(){
		return _instance;
	}
	
	public void newPlaythrough(){
		// The ID is derived from the current tick count cast to int.
		_currentID = (int)DateTime.Now.Ticks;

		// The start time is the number of whole seconds from a fixed reference moment to now.
		TimeSpan t = DateTime.Now - new DateTime(2000, 1, 1, 0, 0, 0);
		_startTime = (int)t.TotalSeconds;

		_saved = false;
	}

	public int getCurrentPlayhtrough(){
		return _currentID;
	}

	public int getCurrentStartTime(){
		return _startTime;
	}
	
	public bool getSaved(){
		return _saved;
	}

	public void setLoadedData(SaveData loadedData){
		// Null input leaves all three fields as they were; a SaveData lacking any of the keys
		// makes its cast throw.
		if (loadedData != null) {
			this._currentID = (int)loadedData.getData("playthrough_id");
			this._startTime = (int)loadedData.getData("playthrough_time");
			this._saved = (bool)loadedData.getData("playthrough_saved");
		}
	}

	public SaveData getSaveObject(){
		SaveData data = new SaveData();
		data.addData("playthrough_id", this._currentID);
		data.addData("playthrough_time", this._startTime);
		data.addData("playthrough_saved", true);

		return data;
	}
}
