/*
 * A ticked camera controller that follows a target from an offset rotated by the target's up
 * direction and a tilt angle. Rotation toward the goal is delayed: it starts once the camera has
 * been off by more than deltaAngle for camDelay seconds, or off by more than 0.1° for over one
 * second. It continues until the camera is within 0.1° and then snaps to the goal. Position is
 * requested every ticked frame.
 */
using UnityEngine;

public class CtrlPlayerCamera : CtrlBase {

	public Cam camComponent;
	public Transform followTarget = null;
	public float camDelay = 1;
	public float deltaAngle = 2;
	public Vector3 offset = Vector3.one;
    public Vector3 addOffset = Vector3.zero;
	public float angle = 20;
	public bool lockRotation = false;

    private Quaternion totalRotation = Quaternion.identity;
    private bool justTicked = false;
    private Vector3 offsetStartValue;
    private float angleStartValue;
    
    private float _curDelay = 0.0f;
    private float _offsetDelay = 0.0f;
    private bool _rotating = false;
    private float _offsetAngle = 0.0f;

	/// <summary>
	/// Registers itself globally, defaults camComponent and followTarget, and records the starting
	/// offset and angle for resetCam.
	/// </summary>
	public void Awake() {

		Manager.effectControllers.Add (this);
        Manager.ctrlPlayerCam = this;

		if (this.camComponent == null) {
			camComponent = GetComponent<Cam>();
		}

		if (this.followTarget == null) {
			followTarget = Manager.player.transform;
		}

        Manager.eResetGame += this.resetCam;

        this.offsetStartValue = this.offset;
        this.angleStartValue = this.angle;
	}

	/// <summary>
	/// Ticks only raise a flag; the work happens in LateUpdate, once per tick, after other objects
	/// have moved.
	/// </summary>
	public override void ticked(){
        this.justTicked = true;
	}

	// Late update is called after all ather updates is finish!
	public void LateUpdate () {
        // only update if ticked
        if (this.justTicked) {
            if (this.followTarget == null) {
                followTarget = Manager.player.transform;
            }

            this.totalRotation = Quaternion.LookRotation(Vector3.forward, this.followTarget.up) * Quaternion.Euler(new Vector3(angle, 0, 0));

            // With deltaAngle 2 and camDelay 1, a camera that is 5° off starts rotating after just
            // over one second, and one that is 1° off also starts after one second through
            // _offsetDelay.
            this._offsetAngle = Quaternion.Angle(transform.rotation, this.totalRotation);
            if (this._offsetAngle > 0.1f) {
                this._offsetDelay += Time.deltaTime;
            }
            else {
                this._offsetDelay = 0;
            }

            if (this._offsetAngle > this.deltaAngle) {
                this._curDelay += Time.deltaTime;
            }
            else {
                this._curDelay = 0;
            }

            if (this._curDelay > this.camDelay) {
                this._rotating = true;
            }

            if (this._offsetDelay > 1.0f) {
                this._rotating = true;
            }

            // rotate to next target when delay is reached
            if (this._rotating) {
                // disable rotating, when camera should be in special position
                if (!this.lockRotation) {
                    this.totalRotation = Quaternion.LookRotation(Vector3.forward, this.followTarget.up) * Quaternion.Euler(new Vector3(angle, 0, 0));
                    this.camComponent.rotateToRotation(this.totalRotation);
                }

                // continue rotate until rotation is reached (offset of 0.1f is acceptable)
                if (Quaternion.Angle(this.transform.rotation, this.totalRotation) < 0.1f) {
                    this.transform.rotation = this.totalRotation;
                    this._rotating = false;
                }
            }

            // The offset is applied with the goal rotation, not the current one: with the angle at
            // 0, up along y and an offset of (0,0,-10), the camera is sent to 10 units behind the
            // target on z.
            camComponent.moveToPosition(followTarget.position + (totalRotation * (offset + addOffset)));
            this.justTicked = false;
        }
	}

    /// <summary>
    /// Registered on the reset event in Awake; this undoes changes made by trigger zones such as
    /// the offset modifiers.
    /// </summary>
    public void resetCam(){
        this.offset = this.offsetStartValue;
        this.angle = this.angleStartValue;
    }

    public void setScreenFade(float percent) {
        this.camComponent.setScreenFade(percent);
    }
}
