/*
 * Cutscene event that hands a scene name to Manager.sceneLoader.loadLevelAdditiv, which does the
 * additive loading.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[CutsceneEventOverrideNameAttribute("Load Scene (Managed)")]
[AddComponentMenu("Cutscene/Events/Load Scene (Managed)")]
public class Event_LoadScene : MonoBehaviour
{
    public void LoadScene(string sceneName)
    {
        Manager.sceneLoader.loadLevelAdditiv(sceneName);
    }
}
