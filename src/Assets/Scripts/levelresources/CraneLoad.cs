/*
 * Data for a crane load: grab and release action chains, per-node overrides of those chains, a
 * height, a grappler close percentage and a flag read through canAddOnTop().
 */
using System;
using UnityEngine;

[Serializable]
public class OverwriteActionChains
{
	public CraneNode overwriteForNode;
	public CtrlFinite grabActionChain;
	public CtrlFinite releaseActionChain;
}

public class CraneLoad : MonoBehaviour {

	public CtrlFinite grabActionChain;
	public CtrlFinite releaseActionChain;
	public OverwriteActionChains[] overwriteActionChains;

	public float height = 1f;
	public float crapplerClosePercent = 50f;

	public bool _canAddOnTop = true;

	public bool canAddOnTop() {
		return _canAddOnTop;
	}
}
