using UnityEngine;
/// <summary>
/// This finiate state controller fades thesprite color
/// </summary>
public class FadeSpriteColor : CtrlFinite {

    /// <summary>
    /// the sprite to fade
    /// </summary>
    public tk2dSprite sprite;
    /// <summary>
    /// the gradient to fade to
    /// </summary>
    public Gradient colors = new Gradient();
    /// <summary>
    /// the time elapsed in this fade cycle
    /// </summary>
    private float passed;
    /// <summary>
    /// the speed of the fade
    /// </summary>
    public float speed = 1f;
    /// <summary>
    /// the duration of the fade
    /// </summary>
    public float duration = 10f;

    /// <summary>
    /// the cached initial sprite color
    /// </summary>
    private Color cachedColor = Color.white;

    /// <summary>
    /// Called by the Unity3D Api
    /// </summary>
    public void Awake() {
        // Awake and started() both cache the sprite color; stopped() restores whichever was cached
        // last.
        this.cachedColor = this.sprite.color;
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void started() {
        this.cachedColor = this.sprite.color;
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
        if (this.sprite != null) {
            // A negative duration skips the finish check, so the state runs until it is stopped
            // elsewhere.
            if (this.duration >= 0 && this.passed > this.duration) {
                this.finish();
            }
            else {
                this.passed += Time.deltaTime * this.speed;

                // Gradient time is passed divided by duration. With speed 2 and duration 10, the
                // end of the gradient is reached after 5 s.
                this.sprite.color = this.colors.Evaluate((1f / this.duration) * this.passed);
            }
        }
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void stopped(){
        // Resets progress and restores the cached color so the next run begins from the start.
        this.passed = 0f;
        this.sprite.color = this.cachedColor;
    }
}
