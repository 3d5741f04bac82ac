/*
 * A CraneLoad with two action chains and a stuck height.
 */
using UnityEngine;

public class StuckCraneLoad : CraneLoad {
	public CtrlFinite stuckActionChain;
	public CtrlFinite stuckMoveActionChain;
	public float stuckHeight=1f;
}
