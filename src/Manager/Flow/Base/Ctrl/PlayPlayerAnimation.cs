/*
 * Plays a clip on the player's Animation component, optionally only a frame range of it. The step
 * ends when the clip stops or passes the range end, and a looping clip ends it on the first tick
 * that sees it playing. When the step stops, resetToClip is played if set. Saving records whether
 * the component's current clip is this clip, whether it plays, and its time. Loading sets that
 * time, or the clip's end, and plays the clip again.
 */
using UnityEngine;
public class PlayPlayerAnimation : CtrlFinite, ISavableObject
{


    public AnimationClip clip;
    public AnimationClip resetToClip;
    public bool playPart;
    public Vector2 playFromTo;
    public bool playForced;

    public bool doResetCrossfade = true;


    private Animation animationComponent;

    public void Start()
    {
        // The component is also looked up in started(); this earlier lookup gives getSaveObject
        // and setLoadedData a component before any start.
        animationComponent = Manager.player.GetComponentInChildren<Animation>();
    }

    public override void started()
    {
        animationComponent = Manager.player.GetComponentInChildren<Animation>();

        if (animationComponent != null)
        {

            if (playPart)
            {

                // playFromTo is in frames while the state time is in seconds; for example, x = 30
                // at 30 fps starts at 1.0 s.
                animationComponent[clip.name].time = playFromTo.x / clip.frameRate;
            }
            animationComponent.clip = clip;
            Manager.player.playAnimation(clip.name, playForced, doResetCrossfade);
        }
        else
        {
            Manager.logger.error("animation component on player not found", this);
            finish();
        }

    }

    public override void ticked()
    {
        if (animationComponent != null)
        {
            // The range end y uses the same frame-to-seconds conversion, so y = 60 at 30 fps stops
            // at 2.0 s.
            if (!animationComponent.IsPlaying(clip.name) || (playPart && animationComponent[clip.name].time >= playFromTo.y / clip.frameRate))
            {
                animationComponent.Stop();
                finish();
            }
            else if (clip.wrapMode == WrapMode.Loop)
            {
                finish();
            }
        }
        else
        {
            finish();
        }
    }

    public override void stopped()
    {

        if (resetToClip != null)
        {
            Manager.player.playAnimation(resetToClip.name);
        }
    }

    public override SaveData getSaveObject()
    {
        SaveData saveData = base.getSaveObject();
        if (animationComponent != null)
        {
            if (animationComponent.clip != null && animationComponent.clip == clip)
            {
                saveData.addData("animation_thisClip", true);

                if (Manager.player.isPlayingAnimation(clip.name))
                {
                    saveData.addData("animation_isplaying", true);
                }
                else
                {
                    saveData.addData("animation_isplaying", false);
                }
                saveData.addData("animation_time", animationComponent[clip.name].time);
            }
            else
            {
                saveData.addData("animation_thisClip", false);
            }
        }

        return saveData;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        base.setLoadedData(loadedData);
        if (animationComponent != null && (bool)loadedData.getData("animation_thisClip"))
        {
            animationComponent.clip = clip;
            if ((bool)loadedData.getData("animation_isplaying"))
            {
                animationComponent[clip.name].time = (float)loadedData.getData("animation_time");
            }
            else
            {
                // A clip that was no longer playing is placed at its end rather than its start
                // before it is replayed.
                animationComponent[clip.name].time = animationComponent[clip.name].length;
            }

            Manager.player.playAnimation(clip.name);
        }

    }
}
