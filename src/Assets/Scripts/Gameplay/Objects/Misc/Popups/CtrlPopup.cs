/*
 * Registers itself as the manager's popup controller on start; its ticks do nothing.
 */
using UnityEngine;


public class CtrlPopup : CtrlBase {
	
	public void Start() {
		Manager.popupController = this;
	}
	
	public override void ticked() {
	}
}
