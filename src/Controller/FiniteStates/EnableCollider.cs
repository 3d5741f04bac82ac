using UnityEngine;

/// <summary>
/// This finite state controller can disable a list of colliders.
/// </summary>
public class EnableCollider : CtrlFinite, ISavableObject {
    
    /// <summary>
    /// all colliders to handle
    /// </summary>
    public Collider[] colliders;
    /// <summary>
    /// should the collider be eanled or disabled
    /// </summary>
    public bool targetEnabled;

	/// <summary>
	/// Called when the Check is executed By the Manager
	/// </summary>
	public override void ticked() {
		// Null slots are skipped; every other collider gets the same enabled state.
		foreach (Collider c in this.colliders) {
			if (c != null) {
				c.enabled = this.targetEnabled;

				InteractionObject io = c.GetComponent<InteractionObject>();
				if (io != null) {
					// The interaction object on a toggled collider is passed to
					// killInteractionObject, whether the collider was enabled or disabled.
					Manager.perceptionController.killInteractionObject(io);
				}
			}
		}
		this.finish();
	}

	/// <summary>
	/// gets the state information
	/// </summary>
	/// <returns>the save object with the state information</returns>
	public override SaveData getSaveObject() {
		SaveData savegameObject = base.getSaveObject();
		// i counts only non-null colliders, so the keys "collier_0", "collier_1" and so on shift
		// if a slot becomes null. Save and load must see the same null slots.
		int i = 0;
		foreach (Collider pl in this.colliders) {
			if (pl != null) {
				savegameObject.addData("collier_" + i, pl.enabled);
				
				i++;
			}
		}
		return savegameObject;
	}
	/// <summary>
	/// loads the last savestate for this object
	/// </summary>
	/// <param name="loadedData">the last saved state</param>
	public override void setLoadedData(SaveData loadedData) {
		base.setLoadedData(loadedData);
		int i = 0;
		foreach (Collider pl in this.colliders) {
			if (pl != null) {
				// Uses the same null-skipping index as getSaveObject, so the key numbers line up.
				pl.enabled = (bool)loadedData.getData("collier_" + i);

				InteractionObject io = pl.GetComponent<InteractionObject>();
				if (io != null) {
					Manager.perceptionController.killInteractionObject(io);
				}
				i++;
			}
		}
	}

}
