/*
 * A cutscene event that plays a named cutscene with optional audio and, when a gamestate name is
 * given, sets Manager.state to it through the callback handed to the cutscene player.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[CutsceneEventOverrideNameAttribute("Play Cutscene (Managed)")]
[AddComponentMenu("Cutscene/Events/Play Cutscene (Managed)")]
public class Event_PlayCutscene : MonoBehaviour
{
    /// <summary>
    /// Kept in a field for the callback to read; a second Play with a state before the callback
    /// runs overwrites it.
    /// </summary>
    private Gamestate targetState;

    public void Play(string overrideSceneName)
    {
        this.Play(overrideSceneName, string.Empty);
    }

    public void Play(string overrideSceneName, string cutsceneAudio)
    {
        this.Play(overrideSceneName, cutsceneAudio, string.Empty);
    }

    public void Play(string overrideSceneName, string cutsceneAudio, string newGamestate)
    {
        // Enum.Parse throws on a name Gamestate lacks; an empty name passes no callback and leaves
        // the game state alone.
        if(newGamestate != string.Empty)
            this.targetState = (Gamestate)Enum.Parse(typeof(Gamestate), newGamestate);
        Manager.cutscenePlayer.playCutscene(overrideSceneName, cutsceneAudio, newGamestate != string.Empty ? new CutsceneCallback(this.changeGameState) : null);
    }

    private void changeGameState()
    {
        Manager.state = this.targetState;
    }
}
