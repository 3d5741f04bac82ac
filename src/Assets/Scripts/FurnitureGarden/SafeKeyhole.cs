/*
 * One keyhole of a Safe. Inserted keys are stored as indices into the safe's key list, in
 * insertion order, so the last one in is the first out. The keyhole is unlocked once each key in
 * neededKeys is present, in any order; extra keys don't block it. setSafe must run before any call
 * that resolves keys. Save writes the count and the indices; load appends them and raises the
 * safe's update event.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class SafeKeyhole : MonoBehaviour, ISavableObject, IEnumerable<SafeKey>
{
	private Safe _safe;
    public tk2dSprite keyholeSprite;

    #region Savedata
    [SerializeField]
    [HideInInspector]
    string _guidintern = string.Empty;

    public string guid
    {
        get
        {
            return _guidintern;
        }
        set
        {
            _guidintern = value;
        }
    }
    #endregion

	private List<int> _containingKeys = new List<int>();

	/// <summary>
	/// You can give needed keys in the wrong order.
	/// </summary>
	public List<SafeKey> neededKeys = new List<SafeKey>();

	/// <summary>
	/// The keys wich could get attached to this keyhole.
	/// </summary>
	public List<SafeKey> fittingKeys = new List<SafeKey>();

	#region IEnumerable
	IEnumerator IEnumerable.GetEnumerator ()
	{
		foreach (int i in _containingKeys)
		{
			yield return _safe.getKey(i);
		}
	}
	#endregion

	public void setSafe(Safe inSafe)
	{
		_safe = inSafe;
	}

	public bool isUnlocked()
	{
		bool unlocked = true;

		foreach (SafeKey key in neededKeys)
		{
			// A needed key missing from the catalogue maps to -1, which is never inserted, so it
			// keeps the keyhole locked; an empty neededKeys list means unlocked.
			if (!_containingKeys.Contains(_safe.getKeyIndex(key)))
			{
				unlocked = false;
			}
		}

		return unlocked;
	}

	public bool isFitting(SafeKey key)
	{
		return (fittingKeys.Contains(key));
	}

	public void addKey(int key)
	{
		_containingKeys.Add (key);
	}

	public void removeKey(int key)
	{
		// Removes only the first occurrence of the index.
		_containingKeys.Remove (key);
	}

	/// <summary>
	/// Returns -1 when the keyhole is empty.
	/// </summary>
	public int popTopKey()
	{
		if (_containingKeys.Count > 0)
		{
			int key = _containingKeys[_containingKeys.Count - 1];
			
			removeKey(key);
			
			return key;
		}

		return -1;
	}

	public void removeAllUnneededKeys()
	{
		// Walks backwards so that RemoveAt does not shift entries not yet visited.
		for (int i = _containingKeys.Count - 1; i >= 0; i--)
		{
			bool needed = false;

			foreach (SafeKey key in neededKeys)
			{
				if (_safe.getKeyIndex(key) == _containingKeys[i])
				{
					needed = true;
					break;
				}
			}

			if (!needed)
			{
				_containingKeys.RemoveAt(i);
			}
		}
	}

	#region ISavableObject
	public SaveData getSaveObject()
	{
		SaveData data = new SaveData ();

		data.addData ("key_length", _containingKeys.Count);

		for (int i = 0; i < _containingKeys.Count; i++)
		{
			data.addData("key_" + i, _containingKeys[i]);
		}

		return data;
	}

	public void setLoadedData(SaveData loadedData)
	{
		// Loaded indices are appended to any keys already held, not swapped in.
		if ((int)loadedData.getData("key_length") > 0)
		{
			for (int i = 0; i < (int)loadedData.getData("key_length"); i++)
			{
				addKey((int)loadedData.getData("key_"+i));
			}
		}

		_safe.fireUpdateEvent ();
	}
	#endregion

	#region IEnumerable
	public IEnumerator<SafeKey> GetEnumerator ()
	{
		foreach (int i in _containingKeys)
		{
			yield return _safe.getKey(i);
		}
	}
	#endregion
}
