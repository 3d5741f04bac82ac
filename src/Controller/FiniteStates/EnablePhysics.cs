using UnityEngine;

/// <summary>
/// This finite state controller disables the physics of a list of Rigidbodys
/// </summary>
public class EnablePhysics : CtrlFinite, ISavableObject {

    /// <summary>
    /// the rigidbodys to handle
    /// </summary>
    public Rigidbody[] rigidBodys;
    /// <summary>
    /// should the physics be disabled or enabled
    /// </summary>
    public bool targetEnabled;

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
        foreach(Rigidbody rb in this.rigidBodys) {
            // Kinematic is the inverse of targetEnabled. WakeUp lets a body that was asleep react
            // to physics again instead of staying at rest.
            rb.isKinematic = !this.targetEnabled;
			rb.WakeUp();
        }
        this.finish();
    }

	/// <summary>
	/// gets the state information
	/// </summary>
	/// <returns>the save object with the state information</returns>
	public override SaveData getSaveObject() {
		SaveData savegameObject = base.getSaveObject();
		int i = 0;
		foreach (Rigidbody pl in this.rigidBodys) {
			if (pl != null) {
				// Stores isKinematic, not targetEnabled, so true means physics off. Keys skip null
				// bodies, so null slots must match between save and load.
				savegameObject.addData("physics_" + i, pl.isKinematic);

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
		foreach (Rigidbody pl in this.rigidBodys) {
			if (pl != null) {
				pl.isKinematic = (bool)loadedData.getData("physics_" + i);

				i++;
			}
		}
	}

}
