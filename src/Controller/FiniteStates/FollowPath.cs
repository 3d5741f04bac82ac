using UnityEngine;

/// <summary>
/// This finite state controller moves a target object along a waypoint path
/// </summary>
public class FollowPath : CtrlFinite, ISavableObject {

    /// <summary>
    /// the waypoints to follow
    /// </summary>
    public Transform[] waypoints;
    /// <summary>
    /// the transform to move
    /// </summary>
    public Transform followingTransform;
    /// <summary>
    /// the currently targeted waypoint
    /// </summary>
    private int currentWaypoint = 0;

    /// <summary>
    /// the movement speed
    /// </summary>
    public float speed = 1f;

    /// <summary>
    /// should the transform be rotated towards the waypoint
    /// </summary>
    public bool rotateTowardsWaypoint = true;
    

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
        // Waypoints are visited in order. After the last one, the index resets to 0 so the next
        // run starts at the first waypoint.
        if(this.moveToTransform(this.waypoints[this.currentWaypoint])) {
            if(this.currentWaypoint+1 < this.waypoints.Length) {
                ++this.currentWaypoint;
            }
            else {
                this.currentWaypoint = 0;
                this.finish();
            }
        }
    }

    /// <summary>
    /// moves the transform one update step towards a target
    /// </summary>
    /// <param name="t">the target transform</param>
    /// <returns>true if the transform reached the target</returns>
    private bool moveToTransform(Transform t) {
        // Snaps to the target when the remaining distance is below one frame's step, so the
        // transform does not overshoot. For example, speed 2 at 0.02 s per frame snaps within
        // 0.04.
        if (Vector3.Distance(this.followingTransform.position, t.position) < this.speed * Time.deltaTime) {
            this.followingTransform.position = t.position;
            return true;
        }
        else {
            if (this.rotateTowardsWaypoint) {
                // Lerping by 0.5 halves the remaining rotation each frame, so the turn rate
                // depends on frame rate.
                this.followingTransform.rotation = Quaternion.Lerp(this.followingTransform.rotation, Quaternion.LookRotation(t.position - this.followingTransform.position, Vector3.up), 0.5f);
            }
            // Moves in world space so the transform's own rotation does not bend the direction.
            this.followingTransform.Translate((t.position - this.followingTransform.position).normalized * this.speed * Time.deltaTime, Space.World);
            return false;
        }

    }

    /// <summary>
    /// Called by the Unity3D Api
    /// </summary>
    private void OnDrawGizmosSelected() {
        if(this.waypoints.Length > 0) {
            for(int i = 0; i < this.waypoints.Length; i++) {
                if(i > 0) {
                    Gizmos.DrawLine(this.waypoints[i-1].position, this.waypoints[i].position);
                }
                Gizmos.DrawCube(this.waypoints[i].position, Vector3.one * 0.1f);
            }
        }
    }

	/// <summary>
	/// gets the state information
	/// </summary>
	/// <returns>the save object with the state information</returns>
	public override SaveData getSaveObject() {
		SaveData savegameObject = base.getSaveObject();

		savegameObject.addData("currentWaypoint", this.currentWaypoint);
		// Position is saved as localPosition, while movement uses world positions; load writes
		// back the same local value.
		savegameObject.addVector3("transformPosition", this.followingTransform.localPosition);

		return savegameObject;
	}
	/// <summary>
	/// loads the last savestate for this object
	/// </summary>
	/// <param name="loadedData">the last saved state</param>
	public override void setLoadedData(SaveData loadedData) {
		if (loadedData != null) {
			base.setLoadedData(loadedData);

			this.currentWaypoint = (int)loadedData.getData("currentWaypoint");
			this.followingTransform.localPosition = loadedData.getVector3("transformPosition");
		}
	}

}
