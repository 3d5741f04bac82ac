/*
 * Holds a safe's keyholes and its catalogue of keys; a key's identity is its index in keys, and
 * keyholes store those indices. Awake links each keyhole back to this safe. Adding or removing a
 * key, Start and fireUpdateEvent all raise eSafeUpdate. The safe is unlocked when every keyhole
 * reports unlocked, which is also true when there are no keyholes. Enumeration yields the
 * keyholes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Safe : MonoBehaviour, IEnumerable<SafeKeyhole>
{
	#region Events
	public delegate void HandlerSafeUpdate(Safe safe);
	/// <summary>
	/// The empty default handler lets the event be raised without a null check.
	/// </summary>
	public event HandlerSafeUpdate eSafeUpdate = delegate {};
	#endregion

	public List<SafeKeyhole> keyholes = new List<SafeKeyhole>();
	public List<SafeKey> keys = new List<SafeKey>();

	public string putKeySound = string.Empty;
	public string takeKeySound = string.Empty;
	public string wrongKeySound = string.Empty;

	#region IEnumerable
	IEnumerator IEnumerable.GetEnumerator ()
	{
		return keyholes.GetEnumerator();
	}
	#endregion

	#region Sound functions
	public void playPutKeySound()
	{
		AudioController.Play(putKeySound);
	}

	public void playTakeKeySound()
	{
		AudioController.Play(takeKeySound);
	}

	public void playWrongKeySound()
	{
		AudioController.Play(wrongKeySound);
	}
	#endregion

	public void Awake()
	{
		foreach (SafeKeyhole keyhole in keyholes)
		{
			keyhole.setSafe (this);;
		}
	}

	public void Start()
	{
		eSafeUpdate(this);
	}

	public bool isUnlocked()
	{
		foreach (SafeKeyhole keyhole in keyholes)
		{
			if (!keyhole.isUnlocked())
			{
				return false;
			}
		}

		return true;
	}

	public void addKey(SafeKey key, SafeKeyhole keyhole)
	{
		// A key outside the catalogue, or a null keyhole, is ignored, but the update event still
		// fires.
		if (keys.Contains(key) && keyhole != null)
		{
			// Keyholes store the catalogue index, so reordering keys changes what saved indices
			// refer to.
			keyhole.addKey(keys.IndexOf(key));
		}

        eSafeUpdate(this);
	}

    public SafeKey getKey(string item)
    {
        foreach (SafeKey key in keys)
        {
            if (key.itemID == item)
            {
                return key;
            }
        }

        return null;
    }
	
	public SafeKey getKey(int index)
	{
		if (index >= 0 && keys.Count > index)
		{
			return keys[index];
		}
		
		return null;
	}

	public SafeKey removeKey(SafeKeyhole keyhole)
	{
		SafeKey key = null;

		if (keyhole != null)
		{
			// An empty keyhole pops -1, which getKey turns into null.
			key = getKey(keyhole.popTopKey());
		}

        eSafeUpdate(this);

		return key;
	}

	public int getKeyholeIndex(SafeKeyhole keyhole)
	{
		for (int i = 0; i < keyholes.Count; i++)
		{
			if (keyholes[i] == keyhole)
			{
				return i;
			}
		}
		
		return -1;
	}

	public int getKeyIndex(SafeKey key)
	{
		for (int i = 0; i < keys.Count; i++)
		{
			if (keys[i] == key)
			{
				return i;
			}
		}
		
		return -1;
	}

	public void fireUpdateEvent()
	{
		eSafeUpdate (this);
	}

	#region IEnumerable
	public IEnumerator<SafeKeyhole> GetEnumerator ()
	{
		return (IEnumerator<SafeKeyhole>)keyholes.GetEnumerator();
	}
	#endregion
}
