/*
 * A cutscene action that steps through a set of renderers, showing one at a time and wrapping to
 * the first after the last, at up to maxSlidesPerSecond scaled by the curve value. Start hides
 * them all and can show startSlide; Slide then advances on its own timer during play.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[AddComponentMenu("Cutscene/Actions/Slideshow")]
[CutsceneEventOverrideNameAttribute("Slideshow")]
[ExecuteInEditMode]
public class Action_Slideshow : CutsceneAction
{
    public Renderer[] slideshowRenderers;
    public int startSlide = 0;
    public float maxSlidesPerSecond = 1f;
    private float currentSlidesPerSecond = 1f;
    private float timeSinceSlide;
    private int currentSlide;
    /// <summary>
    /// False until the first Slide call, which advances at once regardless of the timer.
    /// </summary>
    private bool playing;
    public bool showFirstOnStart;

    [CutsceneActionAttribute("Slide")]
    public void Slide(float value)
    {
        if (Application.isPlaying && this.slideshowRenderers.Length > 0)
        {
            this.currentSlidesPerSecond = this.maxSlidesPerSecond * value;
            // With max 2 and value 1 a new slide shows every 0.5 s; value 0 makes the interval
            // infinite, so only that first call advances.
            if (this.timeSinceSlide >=
            1.0 / this.currentSlidesPerSecond || !playing)
            {
                this.timeSinceSlide = 0.0f;
                playing = true;
                this.enableSlide(this.currentSlide, false);
                // Wraps around: with three renderers, slide 2 is followed by slide 0.
                this.currentSlide = this.currentSlide + 1 < this.slideshowRenderers.Length ? this.currentSlide + 1 : 0;
                this.enableSlide(this.currentSlide, true);
            }
            else
                this.timeSinceSlide += Time.deltaTime;
        }
    }

    public void HideAll()
    {
        foreach (Renderer slideshowRenderer in this.slideshowRenderers)
            slideshowRenderer.enabled = false;
    }

    [CutsceneEventExcludeAttribute]
    public void Start()
    {
        // The first Slide call moves off this index, so startSlide is only seen if
        // showFirstOnStart is set.
        this.currentSlide = this.startSlide;
        if (this.slideshowRenderers.Length <= 0)
            return;
        foreach (Renderer slideshowRenderer in this.slideshowRenderers)
        {
            if (slideshowRenderer != null)
                slideshowRenderer.enabled = false;
        }
        if (!this.showFirstOnStart)
            return;
        this.enableSlide(this.currentSlide, true);
    }

    private void enableSlide(int id, bool enable)
    {
        // Ids past the end and empty slots are ignored, so gaps in the array don't throw.
        if (this.slideshowRenderers.Length <= 0 || id >= this.slideshowRenderers.Length || this.slideshowRenderers[id] == null)
            return;
        this.slideshowRenderers[id].enabled = enable;
    }
}
