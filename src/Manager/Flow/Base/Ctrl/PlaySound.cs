/*
 * Plays an audio ID through AudioController when the step starts, either attached to soundTarget
 * at zero local offset or unattached. It ends the step immediately without waiting for the sound.
 * The returned AudioObject is kept, so saving can record its playback time and loading can restart
 * the sound from that time.
 */
using UnityEngine;
public class PlaySound : CtrlFinite, ISavableObject
{
    public string sound;
    public Transform soundTarget;

    private AudioObject audioObject;

    public override void started()
    {
        // Only the empty string is rejected here; an unknown ID is caught by IsValidAudioID in
        // playAudio.
        if (sound != string.Empty)
        {
            playAudio();
        }
        else
        {
            Manager.logger.error("audio item is null.", this);
        }
        finish();
    }

    public override void ticked()
    {
    }


    private void playAudio()
    {
        playAudio(0.0f);
    }

    private void playAudio(float audioTime)
    {

        if (AudioController.IsValidAudioID(sound))
        {
            // A new sound starts only when none is held or the held one is fading out, so a second
            // copy is not stacked on a running one.
            if (audioObject == null || audioObject.isFadingOut)
            {
                if (soundTarget != null)
                {
                    audioObject = AudioController.Play(sound, soundTarget);
                    // Play can return null, which the log message ties to the same sound being
                    // triggered repeatedly.
                    if (audioObject != null)
                    {
                        // A zero local position puts the sound exactly at soundTarget.
                        audioObject.transform.localPosition = new Vector3(0, 0, 0);
                        audioObject.audioTime = audioTime;
                    }
                    else
                    {
                        Manager.logger.error("Audio clip " + sound + " playing repeatedly caused skipping", this);
                    }
                }
                else
                {
                    audioObject = AudioController.Play(sound);
                    if (audioObject != null)
                    {
                        audioObject.audioTime = audioTime;
                    }
                    else
                    {
                        Manager.logger.error("Audio clip " + sound + " playing repeatedly caused skipping", this);
                    }
                }
            }
        }
        else
        {
            Debug.LogError("invalid audio ID: " + sound);
            Manager.logger.error("audio item " + sound + " is not valid", this);
        }
    }


    public override SaveData getSaveObject()
    {
        SaveData saveData = base.getSaveObject();
        if (audioObject != null && audioObject.IsPlaying())
        {
            saveData.addData("audioPlaying", true);
            saveData.addData("audioTime", audioObject.audioTime);
        }

        return saveData;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        base.setLoadedData(loadedData);
        // audioTime is read only when the marker exists, since getSaveObject writes both keys
        // together.
        if (loadedData.hasKey("audioPlaying"))
        {
            playAudio((float)loadedData.getData("audioTime"));
        }
    }
}
