using UnityEngine;
/// <summary>
/// triggers the loading of another scene, additive to the current
/// </summary>
public class LoadScene : CtrlFinite {


    public string sceneName = string.Empty;

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void started() {
        try {
            // finish is passed as the callback, so the state ends when loading completes. If the
            // call throws, it logs and finishes at once.
            Manager.sceneLoader.loadLevelAdditiv(this.sceneName, this.finish);
        }
        catch {
            Debug.LogError("Scene" + this.sceneName + "not found.");
            this.finish();
        }
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
    }
}
