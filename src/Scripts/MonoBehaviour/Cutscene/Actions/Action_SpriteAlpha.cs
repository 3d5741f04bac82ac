/*
 * A cutscene action that sets a tk2d sprite's alpha from the curve value and disables its renderer
 * while the value is zero or below.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[CutsceneEventOverrideNameAttribute("Sprite Alpha")]
[ExecuteInEditMode]
[AddComponentMenu("Cutscene/Actions/Set Sprite Alpha")]
public class Action_SpriteAlpha : CutsceneAction
{
    public tk2dBaseSprite sprite;
    /// <summary>
    /// Tracks the renderer state so enabled only changes when the value crosses zero.
    /// </summary>
    private bool hidden = false;

    [CutsceneActionAttribute("Set sprite alpha value")]
    public void setAlpha(float value)
    {
        if (value <= 0 && !hidden)
        {
            sprite.renderer.enabled = false;
            hidden = true;
        }
        else if (value >0 && hidden)
        {
           sprite.renderer.enabled = true;
           hidden = false;
        }
        
        if(!hidden)
            sprite.color = new Color(255,255,255,value);
    }
}
