/*
 * Base condition item whose default check() always passes. With once set, the first passing result
 * is latched and check() is not run again.
 */
using UnityEngine;

[System.Serializable]
public class ConditionItem : MonoBehaviour {
	private bool mystatus;
	public bool once = true;

	public bool checkConditionItem() {
		if (mystatus && once)
			return true;
        mystatus = check();
		return mystatus;
	}

	internal virtual bool check () {
		return true;
	}
}
