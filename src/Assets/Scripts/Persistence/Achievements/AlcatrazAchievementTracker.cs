/*
 * Times a run between two trigger points in whole seconds since a fixed reference moment. It
 * unlocks achievementAlcatraz when the run ends within _theRockNeededTime seconds of the start.
 * The start time is saved and loaded through ISavableObject, so the timer survives a save and
 * reload.
 */
using UnityEngine;
using System;

public class AlcatrazAchievementTracker : MonoBehaviour, ISavableObject {
	private int _theRockStartTime = 0;

	public int _theRockNeededTime = 30;

	#region ISavebaleItem members

	[HideInInspector]
	[SerializeField]
	private string _guidintern = string.Empty;

	public string guid {
		get { return _guidintern; }
		set { _guidintern = value; }
	}

	#endregion

	public void theRockStarted() {
		TimeSpan t = DateTime.Now - new DateTime(2000, 1, 1, 0, 0, 0);
		_theRockStartTime = (int) t.TotalSeconds;
	}

	public void theRockFinished() {
		TimeSpan t = DateTime.Now - new DateTime(2000, 1, 1, 0, 0, 0);
		//now - start < needed and start < now
		if (_theRockStartTime + _theRockNeededTime > (int) t.TotalSeconds &&
				_theRockStartTime < (int) t.TotalSeconds) {
			// Example: a start at 1000 with the default 30 needed. A finish at 1029 unlocks; a
			// finish at 1030 or later does not, and neither does a finish at or before the start.
			AchievementController.getInstance().achievementAlcatraz.doAchievement();
		}
	}

	#region ISavebaleItem implementation

	public void setLoadedData(SaveData loadedData) {
		if (loadedData != null) {
			// The cast expects the stored value to be an int, as written by getSaveObject.
			_theRockStartTime = (int) loadedData.getData("theRockStartTime");
		}
	}

	public SaveData getSaveObject() {
		SaveData savedata = new SaveData();
		savedata.addData("theRockStartTime", _theRockStartTime);
		return savedata;
	}

	#endregion
}
