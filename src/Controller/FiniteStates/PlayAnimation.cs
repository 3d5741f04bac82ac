using UnityEngine;
using System;

/// <summary>
/// This finite state controller can play legacy animations of any animation type
/// </summary>
public class PlayAnimation : CtrlFinite, ISavableObject {

    /// <summary>
    /// the name of the sound to play when the animation is started
    /// </summary>
    public string animationSound = string.Empty;
    /// <summary>
    /// the animation clip to play
    /// </summary>
    public AnimationClip clip;
    /// <summary>
    /// the animation component of the game object
    /// </summary>
    public Animation animationComponent;
    /// <summary>
    /// crossfade the animation, or just play it
    /// </summary>
    public bool crossfade;
    /// <summary>
    /// play an animation part only by timing it
    /// </summary>
    public bool playPart;
    /// <summary>
    /// the timings for a part only animation, x from , y to
    /// </summary>
    public Vector2 playFromTo;

    /// <summary>
    /// a sound element to play along the animation
    /// </summary>
    public SoundElement animationSoundElement;

    /// <summary>
    /// the animation play speed
    /// </summary>
    public float animationSpeed = 1f;

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void started() {
        try {
            // Indexing by clip name needs the clip on the Animation component. Any exception in
            // this block logs and finishes the state.
            this.animationComponent[this.clip.name].speed = this.animationSpeed;
            if (this.crossfade) {
                this.animationComponent.clip = this.clip;
                // Crossfades over 0.3 s. The part start time is applied only in the non-crossfade
                // branch.
                this.animationComponent.CrossFade(this.clip.name, 0.3f);
            }
            else {
                this.animationComponent.clip = this.clip;
                if(this.playPart) {
                    // playFromTo is in frames; dividing by the frame rate gives seconds. For
                    // example, frame 30 at 30 fps starts at 1 s.
                    this.animationComponent[this.clip.name].time = this.playFromTo.x / this.clip.frameRate;
                }
                this.animationComponent.Play();
            }
            if (this.animationSound != string.Empty) {
                AudioController.Play(this.animationSound);
            }
            if(this.animationSoundElement != null) {
                this.animationSoundElement.play();
            }
        }
        catch {
            Debug.LogError("animation could not be played!");
            Manager.logger.error("animation could not be played!");
            this.finish();
        }
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
        // Finishes when the animation stops, or, for part playback, once time passes playFromTo.y
        // frames.
        if (!this.animationComponent.isPlaying || (this.playPart && this.animationComponent[this.clip.name].time >= this.playFromTo.y / this.clip.frameRate)) {
            this.animationComponent.Stop();
            this.finish();
        }
        else if(this.animationComponent.clip == null || this.animationComponent.clip.wrapMode == WrapMode.Loop || this.animationComponent.clip.wrapMode == WrapMode.ClampForever) {
            this.finish();
        }
    }

	/// <summary>
	/// gets the state information
	/// </summary>
	/// <returns>the save object with the state information</returns>
	public override SaveData getSaveObject() {
		SaveData savegameObject = base.getSaveObject();
		if (this.animationComponent != null) {
			// The clip is compared by name. Playing state and time are stored only when this clip
			// is the current one.
			if (this.animationComponent.clip != null && this.animationComponent.clip.name.Equals(this.clip.name)) {
				savegameObject.addData("animation_thisClip", true);
				if (this.animationComponent.isPlaying) {
					savegameObject.addData("animation_isplaying", true);
				}
				else {
					savegameObject.addData("animation_isplaying", false);
				}
				savegameObject.addData("animation_time", this.animationComponent[this.animationComponent.clip.name].time);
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
				// A finished animation is restored half a second before its end and played, so it
				// runs out its last half second.
				this.animationComponent[this.clip.name].time = this.animationComponent[this.clip.name].length-0.5f;
			}
			this.animationComponent.Play();
		}
	}
}
