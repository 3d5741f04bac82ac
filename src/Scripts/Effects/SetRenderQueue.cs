/*
 * On Awake, adds shift to the render queue of every material on every renderer below this object,
 * inactive ones included.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{

    public int shift = 20;

    protected void Awake()
    {
        foreach (Renderer childRenderer in gameObject.GetComponentsInChildren<Renderer>(true))
        {
            // materials gives this renderer its own instances, so shared material assets are left
            // unchanged.
            Material[] materials = childRenderer.materials;
            foreach (Material material in materials)
                material.renderQueue += this.shift;
        }
    }
}
