using UnityEngine;
/// <summary>
/// This finite state controller can trigger animations on character components of any animation type
/// </summary>
public class PlayCharacterAnimation : CtrlFinite, ISavableObject {

    /// <summary>
    /// the character holding the animation
    /// </summary>
    public Character character;
    /// <summary>
    /// the animation clip to play
    /// </summary>
    public AnimationClip clip;
    /// <summary>
    /// the animation clip to reset to when the animation is finished
    /// </summary>
    public AnimationClip resetToClip;
    /// <summary>
    /// play an animation part only by timing it
    /// </summary>
    public bool playPart;
    /// <summary>
    /// the timings for a part only animation, x from , y to
    /// </summary>
    public Vector2 playFromTo;
    /// <summary>
    /// use crossfade to play the animation
    /// </summary>
    public bool doResetCrossfade = true;
    /// <summary>
    /// the animation component of the game object
    /// </summary>
    private Animation animationComponent;
    /// <summary>
    /// force the player to play the animatiion, interrupt every other animation
    /// </summary>
    public bool playForced;
    /// <summary>
    /// the playback speed of the animation
    /// </summary>
    public float animationSpeed = 1f;

    /// <summary>
    /// Called by the Unity3D Api
    /// </summary>
    public void Awake() {
        if (this.character != null) {
            // Cached in Awake so save and load can use it before started() runs; started() looks
            // it up again.
            this.animationComponent = this.character.GetComponentInChildren<Animation>();
        }
    }

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void started() {
        if (this.character != null) {
            this.animationComponent = this.character.GetComponentInChildren<Animation>();
            if (this.animationComponent != null) {
                if (this.playPart) {
                    // Converts frames to seconds as in playFromTo. For example, frame 15 at 30 fps
                    // starts at 0.5 s.
                    this.animationComponent[this.clip.name].time = (this.playFromTo.x / this.clip.frameRate);
                }
                // Speed and clip are set before playAnimation so the character plays this clip at
                // the chosen speed.
                this.character.setAnimationSpeed(this.clip.name, this.animationSpeed);
                this.animationComponent.clip = this.clip;
                this.character.playAnimation(this.clip.name, this.playForced, this.doResetCrossfade);
            }
            else {
                Manager.logger.error("animation component on player not found", this);
                this.finish();
            }
        }
        else {
            Manager.logger.error("Character Missing!", this);
            Debug.LogError("Charakter Missing");
            this.finish();
        }
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
        if(this.animationComponent != null) {
            // IsPlaying checks this clip by name, so another animation taking over also ends the
            // state.
            if (!this.animationComponent.IsPlaying(this.clip.name) || (this.playPart && this.animationComponent[this.clip.name].time >= this.playFromTo.y / this.clip.frameRate)) {
                this.animationComponent.Stop();
                this.finish();
            }
            else if (this.clip.wrapMode == WrapMode.Loop) {
                this.finish();
            }
        }
        else {
            // Without an Animation component, playback cannot be tracked, so the state finishes.
            this.finish();
        }
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void stopped() {
        // When the state stops, the character goes back to resetToClip, provided both are set.
        if(this.resetToClip != null && this.character != null){
            this.character.playAnimation(this.resetToClip.name);
        }
    }

	/// <summary>
	/// gets the state information
	/// </summary>
	/// <returns>the save object with the state information</returns>
	public override SaveData getSaveObject() {
		SaveData savegameObject = base.getSaveObject();
        if (this.animationComponent != null) {
            // Here the clip is compared by reference, and the playing state comes from the
            // character rather than the component.
            if (this.animationComponent.clip != null && this.animationComponent.clip == this.clip) {
                savegameObject.addData("animation_thisClip", true);
                if (this.character.isPlayingAnimation(this.clip.name)) {
                    savegameObject.addData("animation_isplaying", true);
                }
                else {
                    savegameObject.addData("animation_isplaying", false);
                }
                savegameObject.addData("animation_time", this.animationComponent[this.clip.name].time);
            }
            else {
                savegameObject.addData("animation_thisClip", false);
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
        if (this.animationComponent != null && (bool)loadedData.getData("animation_thisClip")) {
            this.animationComponent.clip = this.clip;
            if ((bool)loadedData.getData("animation_isplaying")) {
                this.animationComponent[this.clip.name].time = (float)loadedData.getData("animation_time");
            }
            else {
                // A finished animation is restored at its full length, so it plays from its last
                // frame.
                this.animationComponent[this.clip.name].time = this.animationComponent[this.clip.name].length;
            }
            this.character.playAnimation(this.clip.name);
        }
	}
}
