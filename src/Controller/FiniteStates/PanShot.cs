using UnityEngine;
/// <summary>
/// This finiate state controller controlls a catmull rom camera pan
/// </summary>
public class PanShot : CtrlFinite {

    /// <summary>
    /// the waypoints to pan to
    /// </summary>
    public PanShotWaypoint[] cameraWaypoints;


    /// <summary>
    /// indicates if the pan is started
    /// </summary>
    bool panning;

    /// <summary>
    /// the currently targeted waypoint
    /// </summary>
    private int targetedWaypoint;
    /// <summary>
    /// the elapsed time of the pan
    /// </summary>
    private float elapsed;

    /// <summary>
    /// the start vector of the pan
    /// </summary>
    private Vector3 fromPos = Vector3.zero;
    /// <summary>
    /// the start rotation of the pan
    /// </summary>
    private Quaternion fromRot = Quaternion.identity;

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void started() {
        // Without both the GUI camera and the player camera the pan cannot run, so it finishes at
        // once.
        if(Manager.guiCamera == null || Manager.ctrlPlayerCam == null) {
            this.finish();
            return;
        }

        Manager.logger.info("Panshot initialized", this);
        this.panning = false;
        this.targetedWaypoint = 0;
        // Registers itself as the current pan shot and switches the game state to CUTSCENE;
        // stopPan restores previousState.
        Manager.currentPanShot = this;
        Manager.cutscenePlayer.setAudioDimming(1f);
        Manager.state = Gamestate.CUTSCENE;
        // Panning begins only once the panel-view transition reports back through introFinished.
        Manager.guiCamera.changeState(GUICamera.GUICamState.Panelview, this.introFinished);
    }
    /// <summary>
    /// Called as a Callback from GUICamera after the switch to panel view
    /// </summary>
    public void introFinished() {
        this.panning = true;
        // Player camera control is paused so it does not fight the pan. The start pose is captured
        // here, after the transition has finished.
        Manager.ctrlPlayerCam.isTicking = false;
        this.fromPos = Manager.ctrlPlayerCam.camComponent.transform.position;
        this.fromRot = Manager.ctrlPlayerCam.camComponent.transform.rotation;
    }
    /// <summary>
    /// callback for the guicamera after the outro has been finished
    /// </summary>
    public void outroFinished() {
        this.finish();
    }

    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void ticked() {
        if (this.panning) {
			
            PanShotWaypoint currentWp = this.cameraWaypoints[this.targetedWaypoint];
            // elapsed grows by approachSpeed per second, and the waypoint is held until elapsed
            // reaches 1 + pauseTime. For example, approachSpeed 0.5 with pauseTime 1 takes 4 s.
            // The camera targets the waypoint pulled back by distance along its forward. A null
            // waypoint or a speed of zero or less skips this branch.
            if (currentWp != null && this.elapsed < (1f+currentWp.pauseTime) && currentWp.approachSpeed > 0) {
                this.elapsed += Time.deltaTime * currentWp.approachSpeed;
                Manager.ctrlPlayerCam.camComponent.transform.position = Vector3.Lerp(this.fromPos, currentWp.transform.position - currentWp.distance * currentWp.transform.forward, HelperFunctions.smoothMovement(currentWp.approachSmooth,0.0f,1.0f,this.elapsed));
                Manager.ctrlPlayerCam.camComponent.transform.rotation = Quaternion.Lerp(this.fromRot, currentWp.transform.rotation, HelperFunctions.smoothMovement(currentWp.approachSmooth, 0.0f, 1.0f, this.elapsed)); 
            }
            else if (this.targetedWaypoint + 1 >= this.cameraWaypoints.Length) {
                // The last waypoint is done, so the pan is stopped.
                this.stopPan();
            }
            else {
                this.elapsed = 0.0f;
                if (currentWp != null) {
                    // Snaps exactly onto the waypoint pose so the next leg starts from it.
                    Manager.ctrlPlayerCam.camComponent.transform.position = currentWp.transform.position - currentWp.distance * currentWp.transform.forward;
                    Manager.ctrlPlayerCam.camComponent.transform.rotation = currentWp.transform.rotation;
                }
                this.fromPos = Manager.ctrlPlayerCam.camComponent.transform.position;
                this.fromRot = Manager.ctrlPlayerCam.camComponent.transform.rotation;
                ++this.targetedWaypoint;
            }
        }
    }
    /// <summary>
    /// stops the pan
    /// </summary>
    public void stopPan() {
        // The outro and the state restore run only while panning; currentPanShot is cleared in any
        // case. The state itself finishes in outroFinished after the game-view transition.
        if (this.panning) {
            this.panning = false;
            this.targetedWaypoint = 0;
            this.elapsed = 0.0f;
            Manager.guiCamera.changeState(GUICamera.GUICamState.Gameview, this.outroFinished);
            Manager.state = Manager.previousState;
            Manager.ctrlPlayerCam.isTicking = true;
            Manager.logger.info("Panshot stopped", this);
        }
        Manager.currentPanShot = null;
    }
    /// <summary>
    /// Called when the Check is executed By the Manager
    /// </summary>
    public override void stopped() {
    }
}
