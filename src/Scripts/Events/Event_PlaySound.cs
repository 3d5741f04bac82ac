/*
 * Lets a cutscene event play an AudioTK sound by passing its audio ID to AudioController.Play.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[CutsceneEventOverrideNameAttribute("Play Sound (AudioTK)")]
[AddComponentMenu("Cutscene/Events/Play Sound (AudioTK)")]
public class Event_PlaySound : MonoBehaviour
{
    public void PlaySound(string soundName)
    {
      AudioController.Play(soundName);
    }
}
