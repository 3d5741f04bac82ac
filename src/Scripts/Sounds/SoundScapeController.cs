/*
 * Plays a SoundScape's sounds and fades their shared volume up toward 1 while the player's agent
 * is inside and the game isn't paused, and down toward 0 otherwise, with a separate dimming during
 * cutscenes. Start starts the playsFromStart sounds and logs invalid or missing entries; ticked
 * updates the fade, then pushes the volume to every SoundElement.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class SoundScapeController : CtrlBase
{
    public SoundScape soundScape;
    private float fadeCounter = 0f;
    private float _cutsceneFade;

    public void Start()
    {
        if(soundScape == null)
            soundScape = GetComponent<SoundScape>();
            
        Manager.soundControllers.Add(this);
   
        // Each element's volumePercent is set first, since play applies that stored value to the
        // new sound.
        this.updateVolumes();
      
        foreach (SoundElement sound in soundScape.sounds)
        {
            if(sound != null)
            {
                if (AudioController.IsValidAudioID(sound.audioID))
                {
                    if (sound.playsFromStart)
                    {
                        AudioController.GetAudioItem(sound.audioID).MinTimeBetweenPlayCalls = 0;
                        sound.play();
                    }
                }
                else
                {
                    Debug.LogError("audioID " + sound.audioID + " of soundscape " + this.soundScape.name + " is not valid!");
                    Manager.logger.error("audioID " + sound.audioID + " of soundscape " + this.soundScape.name + " is not valid!", this);
                }
            }
            else
                Manager.logger.error("Sound element in Soundscape " + this.soundScape.name + " is null!", this);
        }
        // The fade carries on from the scape's configured volume.
        fadeCounter = soundScape.totalVolPercent;

    }

    public override void ticked()
    {
        this.soundScape.isPlaying = this.soundScape.containsAgent && Manager.state != Gamestate.PAUSE;
        
        if (Manager.state == Gamestate.CUTSCENE)
            _cutsceneFade = Mathf.Lerp(_cutsceneFade, Manager.cutscenePlayer.getAudioDimming(), Time.deltaTime);
        else
            _cutsceneFade = Mathf.Lerp(_cutsceneFade, 1f, Time.deltaTime);

        // The volume takes the counter's value before it moves, so fading up from a counter of
        // 0.99 sets 0.99 and stops once the counter passes 1.
        if (this.soundScape.isPlaying && this.fadeCounter < 1.0)
        {
            this.soundScape.totalVolPercent = this.fadeCounter;
            this.fadeCounter += Time.deltaTime * this.soundScape.fadeSpeed;
        }
        else if (!this.soundScape.isPlaying && this.fadeCounter > 0.0)
        {
            this.soundScape.totalVolPercent = this.fadeCounter;
            this.fadeCounter -= Time.deltaTime * this.soundScape.fadeSpeed;
        }
        else if (!this.soundScape.containsAgent && this.fadeCounter < 0.0)
        {
            this.soundScape.totalVolPercent = 0.0f;
            this.fadeCounter = 0.0f;
        }
        
        this.updateVolumes();
    }

    public void updateVolumes()
    {
        foreach (SoundElement sound in soundScape.sounds)
        {
            if (sound != null)
            {
                float cutsceneFade = sound.fadeWithCutscene ? this._cutsceneFade : 1.0f;

                // An open diary during a cutscene silences every sound, including those that don't
                // fade with cutscenes.
                if (Manager.diary.open && Manager.state == Gamestate.CUTSCENE)
                    cutsceneFade = 0f;

                // Example: scape volume 0.5 and cutscene fade 0.4 set the element to 0.2.
                sound.updateVolume(this.soundScape.totalVolPercent * cutsceneFade);
            }
            else
                Manager.logger.error("Sound Element missing!", this);
        }
    }
}
