/*
 * Keeps the soundscape triggers this object is inside, in order of entry, sets each one's
 * containsAgent flag, and raises scapeChanged with the list after every change, including a game
 * reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundScapeAgent : MonoBehaviour
{
  public List<SoundScape> currentSoundScapes = new List<SoundScape>();
  /// <summary>
  /// Starts with an empty handler, so raising it needs no null check.
  /// </summary>
  public event EventHandler scapeChanged = a => {};
  public delegate void EventHandler(List<SoundScape> soundcapeList);

  public void Start()
  {
      // Removing first keeps a single subscription if Start runs again.
      Manager.eResetGame -= resetAgent;
      Manager.eResetGame += resetAgent;
  }

  public void OnTriggerEnter(Collider other)
  {
      if(other.tag == "SoundScape")
      {
          SoundScape scape = other.GetComponent<SoundScape>();
          // Entering a scape already in the list changes nothing and raises no event.
          if(!currentSoundScapes.Contains(scape))
          {
              scape.containsAgent = true;
              this.currentSoundScapes.Add(scape);
              this.scapeChanged(this.currentSoundScapes);
          }
      }
  }

  public void OnTriggerExit(Collider other)
  {
      if (other.tag == "SoundScape")
      {
          SoundScape scape = other.GetComponent<SoundScape>();
          if (this.currentSoundScapes.Contains(scape))
          {
              scape.containsAgent = false;
              this.currentSoundScapes.Remove(scape);
              this.scapeChanged(this.currentSoundScapes);
          }
      }
  }

  public void resetAgent()
  {
      foreach (SoundScape scape in currentSoundScapes)
          scape.containsAgent = false;
      currentSoundScapes.Clear();
      // A new list is made after Clear, so subscribers that kept the old list see it empty while
      // later changes go to the new one.
      currentSoundScapes = new List<SoundScape>();
      this.scapeChanged(this.currentSoundScapes);
  }
}
