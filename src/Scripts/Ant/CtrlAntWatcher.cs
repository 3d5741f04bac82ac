/*
 * Watches for the player each tick and runs a three-stage reaction. The stages are UNKNOWN while
 * nothing is noticed, DANGER when the player is seen in the swept view cone or heard nearby, and
 * CATCHED when seen straight ahead, standing in the force-catch volume, very close, or noticed for
 * longer than reactionTime. checkTargetZone picks the state, changeTargetState resets the timers
 * and animation on each real change, and ticked runs the one-time entry actions and timers of the
 * current state. A catch blocks player input and points the player camera at the ant until
 * takeAction releases both and fires the action chain. State and timers are saved and restored
 * through ISavableObject.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class CtrlAntWatcher : CtrlBase, ISavableObject
{
    /// <summary>
    /// Added to the ant's position to give the origin of every watch ray and of both distance
    /// checks.
    /// </summary>
    public Vector3 watchRayOffset;
    public float watchDistance = 6f;
    /// <summary>
    /// This and watchAngleV are full cone widths in degrees; the sweep covers half of each to
    /// either side of forward.
    /// </summary>
    public float watchAngleH = 60f;
    public float watchAngleV = 90f;
    public Collider forceCatchCollider;
    /// <summary>
    /// Inside this distance from the ray origin the player is heard and the ant goes to DANGER;
    /// instantCatchRadius is the tighter distance that catches at once.
    /// </summary>
    public float hearRadius = 0.8f;
    public float instantCatchRadius = 0.2f;
    public Transform cameraTransform;
    public Speaker speaker;
    /// <summary>
    /// Seconds the player must stay noticed in DANGER before a catch; gotYouWaitTime is how long
    /// CATCHED lasts before takeAction.
    /// </summary>
    public float reactionTime = 2f;
    public float gotYouWaitTime = 2f;
    public Bubble isThereSomething = new Bubble();
    public Bubble gotYou = new Bubble();
    public CtrlFinite actionChain;
    public CtrlFinite antCautionChain;
    public CtrlFinite antSeeChain;
    private TargetState targetState;
    private float timePlayerVisible;
    private float timePlayerCatched;
    /// <summary>
    /// Set whenever the player is noticed and cleared in takeAction; it is only saved as a yes/no
    /// flag.
    /// </summary>
    private GameObject doomedPlayer;
    /// <summary>
    /// Shared by every raycast in checkTargetZone, so the debug line always reads the point of the
    /// most recent hit.
    /// </summary>
    private RaycastHit hit;
    private Quaternion lookDirection;
    public string defaultAnimation = "ant_idle";
    private Animation antAnimations;
    /// <summary>
    /// Set to true by each state change so the entry actions in ticked run exactly once per state.
    /// </summary>
    private bool enterState = true;
    /// <summary>
    /// Degrees between neighbouring rays of the sweep, used both vertically and horizontally.
    /// </summary>
    private float angleSteps = 7f;
    [SerializeField]
    [HideInInspector]
    private string _guidintern = string.Empty;

    public string guid
    {
        get { return _guidintern; }
        set { _guidintern = value; }
    }

    public void Awake()
    {
        // Takes the first Animation among the children, inactive ones included; with none the
        // index throws, the catch leaves antAnimations null, and setAnimations then logs an error
        // on each state change. A missing speaker falls back to one on this GameObject.
        Animation[] animations = this.gameObject.GetComponentsInChildren<Animation>(true);
        try
        {
            this.antAnimations = animations[0];
        }
        catch
        {
            this.antAnimations = null;
        }
        if(this.speaker == null)
            this.speaker =  GetComponent<Speaker>();
    }

    public void Start()
    {
        Manager.nscControllers.Add(this);
    }

    /// <summary>
    /// Releases input and the camera unconditionally, so disabling the watcher in the middle of a
    /// catch does not leave the player blocked.
    /// </summary>
    public void OnDisable()
    {
        Manager.inputMediatorController.unblockInput();
        Manager.ctrlPlayerCam.followTarget = null;
    }
    
    public override void ticked()
    {
        base.ticked();
        // Sensing is skipped while CATCHED, so the caught sequence runs its full gotYouWaitTime
        // even if the player leaves view.
        if (!targetState.Equals(TargetState.CATCHED))
            checkTargetZone();

        switch (this.targetState)
        {
            case TargetState.DANGER:
                if(this.enterState)
                {
                    if (this.antCautionChain != null)
                      Manager.hookTriggerController(this.antCautionChain);
                    this.speaker.say(this.isThereSomething, 3f);
                    this.enterState = false;
                }
                // This timer only resets on a real state change; checkTargetZone asking for DANGER
                // again each tick is a no-op, so it keeps adding up while the player stays
                // noticed. With reactionTime 2 at 60 fps a catch follows about 120 ticks later.
                this.timePlayerVisible += Time.deltaTime;
                if (this.timePlayerVisible > this.reactionTime)
                {
                    // catchPlayer switches to CATCHED; its entry actions run on the next tick's
                    // pass through the switch.
                    this.catchPlayer();
                    break;
                }
                break;
            case TargetState.CATCHED:
                if (this.enterState)
                {
                    if(antSeeChain != null)
                        Manager.hookTriggerController(this.antSeeChain);
                    this.speaker.say(this.gotYou, 3f);
                    this.enterState = false;
                }
                this.timePlayerCatched += Time.deltaTime;
                if (this.timePlayerCatched > this.gotYouWaitTime)
                {
                    this.speaker.mute();
                    // takeAction returns the ant to UNKNOWN, so the next tick senses again and the
                    // player can be noticed anew.
                    this.takeAction();
                    break;
                }
                break;
            case TargetState.UNKNOWN:
                if (this.enterState)
                {
                    // Turns speaker animations back on, which catchPlayer switched off.
                    this.speaker.enableAnimations(true);
                    this.speaker.mute();
                    this.enterState = false;
                    break;
                }
                break;
        }
    }

    /// <summary>
    /// Checks run in a fixed order and the first that matches decides the state.
    /// </summary>
    private void checkTargetZone()
    {
        // A player straight ahead within watchDistance is caught at once, skipping DANGER.
        if (Physics.Raycast(this.transform.position + this.watchRayOffset, this.transform.forward, out this.hit, this.watchDistance) && this.hit.transform.tag.Equals("Player"))
        {
            this.doomedPlayer = this.hit.transform.gameObject;
            this.catchPlayer();
        }
        else
        {
            if (this.forceCatchCollider != null && forceCatchCollider.bounds.Contains(Manager.player.transform.position))
            {
                this.doomedPlayer = Manager.player.gameObject;
                this.catchPlayer();
            }
            else
            {
                bool hitOther = false;
                // With the defaults the vertical angle takes -45, -38 … 41 (13 values) and the
                // horizontal -30, -23 … 26 (9 values), 117 rays per tick; the upper bounds are
                // never reached exactly.
                float angleV = -(this.watchAngleV / 2f);
                while (angleV < this.watchAngleV / 2f)
                {
                    float angleH = -(this.watchAngleH / 2f);
                    while (angleH < this.watchAngleH / 2f)
                    {
                        // Pitch by angleV and yaw by angleH, applied to the ant's forward
                        // direction.
                        this.lookDirection = Quaternion.Euler(new Vector3(angleV, angleH, 0.0f));
                        hitOther = false;
                        if (Physics.Raycast(this.transform.position + this.watchRayOffset, this.lookDirection * this.transform.forward, out this.hit, this.watchDistance))
                        {
                            if (this.hit.transform.tag.Equals("Player"))
                            {
                                this.doomedPlayer = this.hit.transform.gameObject;
                                // A player seen off-axis only raises DANGER; returning here skips
                                // the distance checks below.
                                this.changeTargetState(TargetState.DANGER);
                                return;
                            }
                            hitOther = true;
                        }
                        // Debug lines only show in the Scene view: red ends where something
                        // blocked the ray, white shows its full length.
                        if (hitOther)
                            Debug.DrawLine(this.transform.position + this.watchRayOffset, this.hit.point, Color.red);
                        else
                            Debug.DrawRay(this.transform.position + this.watchRayOffset, this.lookDirection * this.transform.forward * this.watchDistance, Color.white);
                        angleH += this.angleSteps;
                    }
                    angleV += this.angleSteps;
                }
                // Reached only when no sweep ray found the player; distances are measured from the
                // ray origin, and the instant radius is tested first because it lies inside
                // hearRadius.
                if (Vector3.Distance(this.transform.position + this.watchRayOffset, Manager.player.transform.position) < this.instantCatchRadius)
                {
                    this.doomedPlayer = Manager.player.gameObject;
                    this.catchPlayer();
                }
                else if (Vector3.Distance(this.transform.position + this.watchRayOffset, Manager.player.transform.position) < this.hearRadius)
                {
                    this.doomedPlayer = Manager.player.gameObject;
                    this.changeTargetState(TargetState.DANGER);
                }
                else
                    this.changeTargetState(TargetState.UNKNOWN);
            }
        }
    }

    /// <summary>
    /// Order matters: speaker animations go off, the state becomes CATCHED (timers reset, surprise
    /// animation), the camera follows cameraTransform or the ant itself, and input stays blocked
    /// until takeAction or OnDisable unblocks it.
    /// </summary>
    private void catchPlayer()
    {
        this.speaker.enableAnimations(false);
        this.speaker.mute();
        this.changeTargetState(TargetState.CATCHED);
        if (this.cameraTransform != null)
            Manager.ctrlPlayerCam.followTarget = this.cameraTransform;
        else
            Manager.ctrlPlayerCam.followTarget = this.transform;
        Manager.inputMediatorController.blockInput();
    }

    private void takeAction()
    {
        // The state, input and camera are released before the action chain is hooked, so the chain
        // starts with the player free again.
        this.changeTargetState(TargetState.UNKNOWN);
        Manager.inputMediatorController.unblockInput();
        Manager.ctrlPlayerCam.followTarget = null;
        this.doomedPlayer = null;
        if (this.actionChain != null)
            Manager.hookTriggerController(this.actionChain);
    }

    private void changeTargetState(TargetState inNewTarget)
    {
        // Only a real change resets both timers, re-arms enterState and cross-fades; repeated
        // requests for the current state do nothing.
        if (this.targetState != inNewTarget)
        {
            this.timePlayerVisible = 0f;
            this.timePlayerCatched = 0f;
            this.targetState = inNewTarget;
            this.enterState = true;
            this.setAnimations();
        }
    }

    private void setAnimations()
    {
        if (this.antAnimations != null)
        {
            // Cross-fade times are 0.5 s back to the default animation, 0.2 s into looking around
            // and 0.1 s into surprise; the default branch is only for values outside these three.
            switch (this.targetState)
            {
                case TargetState.UNKNOWN:
                    this.antAnimations.CrossFade(this.defaultAnimation, 0.5f);
                    break;
                case TargetState.DANGER:
                    this.antAnimations.CrossFade("ant_lookaround", 0.2f);
                    break;
                case TargetState.CATCHED:
                    this.antAnimations.CrossFade("ant_surprise", 0.1f);
                    break;
                default:
                    this.antAnimations.CrossFade("ant_idle", 0.5f);
                    break;
            }
        }
        else
            Manager.logger.error("Animation component missing!", this);
    }

    public SaveData getSaveObject()
    {
        SaveData saveData = new SaveData();
        // State is stored by enum name; the player object itself is not saved, only whether one
        // was targeted.
        saveData.addData("antwatcher_targetState", this.targetState.ToString());
        saveData.addData("antwatcher_timePlayerVisible", this.timePlayerVisible);
        saveData.addData("antwatcher_timePlayerCatched", this.timePlayerCatched);
        if(doomedPlayer != null)
            saveData.addData("antwatcher_hasDoomedPlayer", true);
        else
            saveData.addData("antwatcher_hasDoomedPlayer", false);
        return saveData;
    }

    public void setLoadedData(SaveData loadedData)
    {
        // Enum.Parse needs a name written by getSaveObject; the state is set directly, bypassing
        // changeTargetState, so the restored timers stay and enterState keeps its current value.
        this.targetState = (TargetState)System.Enum.Parse(typeof(TargetState), (string)loadedData.getData("antwatcher_targetState"));
        this.timePlayerVisible = (float)loadedData.getData("antwatcher_timePlayerVisible");
        this.timePlayerCatched = (float)loadedData.getData("antwatcher_timePlayerCatched");
        // A saved true flag is mapped back to Manager.player.
        if ((bool)loadedData.getData("antwatcher_hasDoomedPlayer"))
            this.doomedPlayer = Manager.player.gameObject;
        else
            this.doomedPlayer = null;

        // Looks the Animation up again so setAnimations can show the pose of the loaded state.
        Animation[] animations = this.gameObject.GetComponentsInChildren<Animation>(true);
        try
        {
            this.antAnimations = animations[0];
        }
        catch
        {
            this.antAnimations = null;
        }
        this.setAnimations();
    }
}
