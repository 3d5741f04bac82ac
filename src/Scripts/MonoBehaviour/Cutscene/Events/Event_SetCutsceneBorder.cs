/*
 * Cutscene event that shows the border by switching the GUI camera to Panelview, or hides it by
 * switching to Gameview.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[AddComponentMenu("Cutscene/Events/Set Cutscene Border")]
[CutsceneEventOverrideNameAttribute("Set Cutscene Border")]
public class Event_SetCutsceneBorder : MonoBehaviour
{
    public void SetBorder(bool visibility)
    {
        if(visibility)
            Manager.guiCamera.changeState(GUICamera.GUICamState.Panelview);
        else
            Manager.guiCamera.changeState(GUICamera.GUICamState.Gameview);
    }
}
