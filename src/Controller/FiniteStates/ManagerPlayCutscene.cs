using UnityEngine;
/// <summary>
/// This finiate state controller plays a cutscene
/// </summary>
public class ManagerPlayCutscene : CtrlFinite {

    /// <summary>
    /// the name of the cutscene to load
    /// </summary>
    public string cutsceneName = string.Empty;
    /// <summary>
    /// the sounds the cutscene should play
    /// </summary>
    public string cutsceneAudio = string.Empty;
    /// <summary>
    /// should the state bbe finished, once the pan view transition is finished
    /// </summary>
    public bool finishAfterTransition = true;
    /// <summary>
    /// should the cutscene panel view be loaded
    /// </summary>
    public bool goToPanelView = true;
    /// <summary>
    /// sohuld the game view be reset after the cutscene is finished
    /// </summary>
    public bool resetToGameView = true;
    /// <summary>
    /// the background audio dimming level
    /// </summary>
    public float audioDimming;
    /// <summary>
    /// should the main music be faded out
    /// </summary>
    public bool fadeMusic;
    /// <summary>
    /// should the skip image be hidden
    /// </summary>
    public bool hideSkipImage;
    /// <summary>
    /// an action chian to execute after the cutscene is complete
    /// </summary>
    public CtrlFinite actionChainAfterFinish;

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void started() {
        // An empty name logs and finishes without touching the GUI camera.
        if (this.cutsceneName != string.Empty) {
            if(this.goToPanelView) {
                // The cutscene starts from the transition callback, or directly when no panel view
                // is wanted.
                Manager.guiCamera.changeState(GUICamera.GUICamState.Panelview, transitionFinished);
            }
            else {
                this.transitionFinished();
            }
        }
        else {
            Manager.logger.error("cutscene Name missing!", this);
            this.finish();
        }
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {

    }

    /// <summary>
    /// starts the cutscene
    /// </summary>
    private void startCutscene() {
        Manager.cutscenePlayer.playCutscene(this.cutsceneName, this.cutsceneAudio, this.cutsceneFinished);
        Manager.cutscenePlayer.setAudioDimming(this.audioDimming);
        if (this.hideSkipImage) {
            Manager.cutscenePlayer.hideSkipImage();
        }
        if (this.fadeMusic) {
            // The coroutines are started by name so they can be stopped by name. Stopping the
            // opposite one first keeps a fade-in and a fade-out from running together.
            this.StopCoroutine("fadeoutMusic");
            this.StartCoroutine("fadeinMusic");
        }
    }

    /// <summary>
    /// callback of the pan view transition
    /// </summary>
    private void transitionFinished() {
        // With finishAfterTransition, the state ends as soon as the transition completes, while
        // the cutscene still starts and plays.
        if (this.finishAfterTransition) {
            this.finish();
        }
        this.startCutscene();
    }
    /// <summary>
    /// callback of the cutscene player
    /// </summary>
    private void cutsceneFinished() {
        // The follow-up chain is hooked first, as soon as the cutscene reports it has ended.
        if(this.actionChainAfterFinish != null) {
            Manager.hookTriggerController(this.actionChainAfterFinish);
        }
        if (this.hideSkipImage) {
            Manager.cutscenePlayer.showSkipImage();
        }
        if(this.resetToGameView) {
            // If the state did not finish after the transition, it finishes once the return to
            // game view completes; otherwise the camera change needs no callback.
            if (!this.finishAfterTransition) {
                Manager.guiCamera.changeState(GUICamera.GUICamState.Gameview, this.finish);
            }
            else {
                Manager.guiCamera.changeState(GUICamera.GUICamState.Gameview);
            }
        }
        if (this.fadeMusic) {
            this.StopCoroutine("fadeinMusic");
            this.StartCoroutine("fadeoutMusic");
        }
    }

    /// <summary>
    /// Called by the Unity3D Api
    /// </summary>
    private System.Collections.IEnumerator fadeoutMusic() {
        float vol = AudioController.GetCategoryVolume("Music");
        yield return null;
        while (vol > 0) {
            vol = 0;
            Mathf.Clamp01(vol);
            AudioController.SetCategoryVolume("Music", vol);
            yield return null;
        }
    }
    /// <summary>
    /// Called by the Unity3D Api
    /// </summary>
    private System.Collections.IEnumerator fadeinMusic() {
        float vol = AudioController.GetCategoryVolume("Music");
        yield return null;
        while (vol < Manager.settings.soundMusicVolume) {
            vol = Manager.settings.soundMusicVolume;
            Mathf.Clamp01(vol);
            AudioController.SetCategoryVolume("Music", vol);
            yield return null;
        }
    }
}
