/*
 * Gives cutscenes a "Set fade value" action that passes its float straight to
 * Manager.ctrlPlayerCam.setScreenFade, so the camera draws and scales the fade.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[AddComponentMenu("Cutscene/Actions/Game Screen Fade")]
[CutsceneEventOverrideNameAttribute("Screen Fade")]
public class Action_GameScreenFade : CutsceneAction
{
    public Color fadeColor = new Color(0.0f, 0.0f, 0.0f, 1f);
    public float fadeValue = 0f;

    Texture2D whiteTex;

    [CutsceneActionAttribute("Set fade value")]
    public void SetFadeValue(float percent)
    {
        Manager.ctrlPlayerCam.setScreenFade(percent);
    }
}
