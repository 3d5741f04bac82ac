/*
 * Sets every assigned object in the list active or inactive on one tick, logs empty slots, then
 * finishes. The save data records each object's current active flag, and loading applies those
 * flags back.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Activates or deactivates a gameobject
/// </summary>
public class ActivateGameObject : CtrlFinite, ISavableObject
{
	public	GameObject[]	gameObjects;
	public	bool			targetActive;
	
	public override void ticked()
	{
		foreach(var gameObject in this.gameObjects)
		{
			if(gameObject != null)
			{
				gameObject.SetActive(targetActive);
			}else{
				Manager.logger.error("Gameobject Missing", this);
			}
		}
		finish();
	}

	public override SaveData getSaveObject()
	{
		SaveData tempResult = base.getSaveObject();
		// The key index counts only non-null objects, so a null slot does not leave a gap.
		// Example: [A, null, B] saves A as gameObject_0 and B as gameObject_1.
		var i = 0;

		foreach(GameObject value in this.gameObjects)
		{
			if(value != null)
			{
				tempResult.addData("gameObject_" + i, value.activeSelf);
				i += 1;
			}
		}
		return tempResult;
	}

	public override void setLoadedData(SaveData loadedData)
	{
		// call the base inheritance function
		base.setLoadedData(loadedData);
		
		// Keys are rebuilt with the same null-skipping count, so the nulls in the list must sit
		// where they were at save time.
		var i = 0;
		foreach(GameObject value in this.gameObjects)
		{
			if(value != null)
			{
				value.SetActive((Boolean)loadedData.getData("gameObject_" + i));
				i += 1;
			}
		}
	}
}
