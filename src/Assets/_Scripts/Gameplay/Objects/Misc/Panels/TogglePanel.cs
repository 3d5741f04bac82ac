using UnityEngine;


public class TogglePanel : CtrlFinite {
	
	public CtrlPanel panel;
	
	/// <summary>
	/// if true, panel will be opened. If false, panel will be closed.
	/// </summary>
	public bool openState = false;
	
	public override void started() {
		if (panel != null) {
			if (openState) {
				panel.open();
			}
			else {
				panel.close();
			}
		}
		// Finishes at once; the panel applies the request on its own tick.
		finish();
	}
	
	public override void ticked() {
	}
}
