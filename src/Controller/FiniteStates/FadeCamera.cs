using UnityEngine;
/// <summary>
/// This finite state controller fades the camera from black to transparent or vice versa
/// </summary>
public class FadeCamera : CtrlFinite {

    /// <summary>
    /// the fade duration
    /// </summary>
    public float duration = 3.0f;
    /// <summary>
    /// should a fade out or in be performed
    /// </summary>
    public bool fadeOut;

    /// <summary>
    /// the elapsed time in the current fade
    /// </summary>
    private float _elapsed;

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {

        //fade
        if (this._elapsed < this.duration) {
            // The fade value runs from 1 to 0 when fading in and from 0 to 1 when fading out. For
            // example, duration 3 with 1.5 s elapsed gives 0.5 either way.
            if (!this.fadeOut) {
                Manager.ctrlPlayerCam.setScreenFade(1.0f - this._elapsed / this.duration);
            } else {
                Manager.ctrlPlayerCam.setScreenFade(this._elapsed / this.duration);
            }
            this._elapsed += Time.deltaTime;
        }
        else {
            // Resets elapsed so the state can run again. It then writes the exact end value, since
            // the last step usually stops short of it.
            this._elapsed = 0.0f;
            if (!this.fadeOut) {
                Manager.ctrlPlayerCam.setScreenFade(0.0f);
            } else {
                Manager.ctrlPlayerCam.setScreenFade(1.0f); 
            }
            this.finish();
        }
    }
}
