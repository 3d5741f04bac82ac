/*
 * Wraps one AudioTK audio ID played at this object's transform: starting it at a given time,
 * stopping it, scaling its volume, and saving whether and where it was playing. The AudioObject
 * returned by the last Play is kept so its volume, time and playing state can be read and changed
 * later.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;

[Serializable]
public class SoundElement : MonoBehaviour, ISavableObject
{
    [SerializeField]
    [HideInInspector]
    private string _guidintern = string.Empty;

    /// <summary>
    /// Read by SoundScapeController, which plays such sounds at start, and by setLoadedData.
    /// </summary>
    public bool playsFromStart;
    public string audioID = string.Empty;
    /// <summary>
    /// Scale applied on top of AudioTK's category, sub-item and item volumes.
    /// </summary>
    public float volumePercent = 1f;
    public bool fadeWithCutscene = true;

    private AudioObject playingObject;

    public string guid
    {
        get { return this._guidintern; }
        set { this._guidintern = value;}
    }

    public void play()
    {
        this.play(0.0f);
    }

    public void play(float startTime)
    {
        // While already playing a call does nothing, so it neither stacks a second instance nor
        // seeks.
        if (this.isPlaying())
            return;
        if(!AudioController.IsValidAudioID(this.audioID))
        {
            Manager.logger.error("audio item " + this.audioID + " is not valid",this);
            return;
        }
        this.playingObject = AudioController.Play(this.audioID, this.transform);
        // Play can return null, so time and volume are only applied to an object that exists.
        if(this.playingObject == null) return;
        this.playingObject.audioTime = startTime;
        this.updateVolume();
    }

    public void stop()
    {
        // Stops by audio ID through AudioController rather than through playingObject.
        if(!AudioController.IsValidAudioID(this.audioID))
            Manager.logger.error("audio item is not valid",this);
        else
            AudioController.Stop(this.audioID);
    }

    public void updateVolume()
    {
        this.updateVolume(this.volumePercent);
    }

    public void updateVolume(float inVolumePercent)
    {
        // Stored even when nothing plays, so the next play picks it up through updateVolume().
        this.volumePercent = inVolumePercent;
        if(this.playingObject != null)
          this.playingObject.volume = this.playingObject.category.Volume * this.playingObject.subItem.Volume * this.playingObject.audioItem.Volume * volumePercent;
    }

    public bool isPlaying()
    {
        return this.playingObject != null && this.playingObject.IsPlaying();
    }

    public float getAudioTime()
    {
        if (this.playingObject != null)
            return this.playingObject.audioTime;
        return 0.0f;
    }

    public SaveData getSaveObject()
    {
        SaveData saveData = new SaveData();
        // Keys are written only while playing; their absence makes setLoadedData stop the sound.
        if (this.playingObject != null && this.isPlaying())
        {
            saveData.addData("audioPlaying", true);
            saveData.addData("audioTime", getAudioTime());
        }
        return saveData;
    }

    public void setLoadedData(SaveData loadedData)
    {
       if(loadedData.hasKey("audioPlaying"))
       {
            if (AudioController.IsValidAudioID(this.audioID))
            {
                // A playsFromStart sound already running is seeked rather than started a second
                // time.
                if(!this.playsFromStart || !this.isPlaying())
                    this.playingObject = AudioController.Play(this.audioID, this.transform);

                if(this.playingObject != null)
                    this.playingObject.audioTime = (float)loadedData.getData("audioTime");
            }
            else
                Manager.logger.error("Audio Object missing!", this);
        }
        else
            this.stop();
    }
}
