/*
 * A SoundElement whose audio ID follows the soundscapes its agent is in, taking the TypedSound
 * that matches the most recently entered scape with a match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

  [Serializable]
  public class TravelingSound : SoundElement
  {
    public TypedSound[] typedSounds;
    public SoundScapeAgent soundScapeAgent;

    public void Awake()
    {
        this.soundScapeAgent.scapeChanged -= this.soundScapeChanged;
        this.soundScapeAgent.scapeChanged += this.soundScapeChanged;
    }

    public void soundScapeChanged(List<SoundScape> soundscapes)
    {
        for(int i = soundscapes.Count - 1; i >= 0; i--)
        {
            for(int j = 0; j < this.typedSounds.Length; j++)
            {
                if(this.typedSounds[j].type == soundscapes[i].type)
                {
                    this.updateSound(this.typedSounds[j].sound);
                    return;
                }
            }

            // Falls back to the first entry when this scape matches nothing, then keeps looking at
            // older scapes; with no match at all typedSounds[0] stays, and an empty list changes
            // nothing.
            this.updateSound(this.typedSounds[0].sound);
        } 
    }

    private void updateSound(SoundElement sound)
    {
        // stop runs before audioID is replaced because it stops by ID; a sound that isn't playing
        // only swaps its ID for the next play.
        bool switching = this.isPlaying() && this.audioID != sound.audioID;
        if (switching)
            this.stop();
        this.audioID = sound.audioID;
        if (switching)
            this.play();
    }
  }
