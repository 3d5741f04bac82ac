/*
 * Runs the material supplied by ImageEffectBase over each frame the camera renders, in edit mode
 * too, as a full-screen blit.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Color Blindness")]
public class ColorBlindnessEffect : ImageEffectBase
{

    // Called by camera to apply image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        ImageEffects.BlitWithMaterial(material, source, destination);
    }

}
