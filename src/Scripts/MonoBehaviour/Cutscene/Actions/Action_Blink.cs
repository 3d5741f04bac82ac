/*
 * A cutscene action that toggles a renderer on and off, at up to maxBlinksPerSecond scaled by the
 * curve value, only in play mode.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[AddComponentMenu("Cutscene/Actions/Blink")]
[CutsceneEventOverrideNameAttribute("Blink")]
[ExecuteInEditMode]
public class Action_Blink : CutsceneAction
{
    public Renderer blinkingRenderer;
    public float maxBlinksPerSecond = 1f;
    private float currentBlinksPerSecond = 1f;
    private float timeSinceBlink;

    [CutsceneActionAttribute("Blink")]
    public void Blink(float value)
    {
        if ( Application.isPlaying && this.blinkingRenderer != null)
        {
            this.currentBlinksPerSecond = this.maxBlinksPerSecond * value;
            // With max 2 and value 0.5 the rate is 1, so the renderer flips once timeSinceBlink
            // reaches 1 second; the flipping frame adds no time. Value 0 makes the interval
            // infinite, so nothing flips.
            if(this.timeSinceBlink >= (1.0 / this.currentBlinksPerSecond))
            {
                this.timeSinceBlink = 0.0f;
                if(this.blinkingRenderer.enabled)
                {
                  this.blinkingRenderer.enabled = false;
                }else
                    this.blinkingRenderer.enabled = true;
            }
            else
                this.timeSinceBlink += Time.deltaTime;
        }
    }
}
