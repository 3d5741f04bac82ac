/*
 * Holds one boolean that lock holders such as Gameloop read through getLocked; it starts unlocked.
 */
using UnityEngine;

public class BasicLock : ILock {

	private bool _locked;

	public void setLocked (bool val) {
		_locked = val;
	}

	public bool getLocked () {
		return _locked;
	}

}
