/*
 * Fades out scenery that blocks the line of sight between the camera and its target. Each frame,
 * LateUpdate sphere-casts from behind the camera toward the target. Any renderer it hits is given
 * transparent copies of its materials and tracked in fadedOutObjects. Tracked objects that were
 * hit fade down toward fadedOutAlpha and move to the faded layer. Objects that were not hit fade
 * back up, and once fully opaque they get their original materials back and their copies are
 * destroyed.
 */
using UnityEngine;

/// <summary>
/// Per-renderer record that pairs the original shared materials with the transparent copies swapped
/// in while the renderer is faded.
/// </summary>
public class FadeoutLOSInfo
{
    public Collider hitCollider;
    public Renderer renderer;
    public Material[] originalMaterials;
    public Material[] alphaMaterials;
    /// <summary>
    /// Cleared for every entry at the start of each frame and set again by addToFadeMap if the
    /// renderer is still hit.
    /// </summary>
    public bool needFadeOut = true;
}

public class CtrlObjectFader : CtrlBase {
    public Transform target;
    // which layers need to be checked to fade objekts
    public LayerMask layerMask = (LayerMask)2;
    
    public float fadeSpeed = 1f;
    public float occlusionRadius = 0.3f;
    public float fadedOutAlpha = 0.3f;
    /// <summary>
    /// Layer indices looked up by name in Start; a missing layer name yields -1.
    /// </summary>
    LayerMask _fadedLayer;
    LayerMask _unfadedLayer;

    System.Collections.Generic.List<FadeoutLOSInfo> fadedOutObjects =
        new System.Collections.Generic.List<FadeoutLOSInfo>();

    public void Start(){
        this._fadedLayer = LayerMask.NameToLayer("FadingObjectFaded");
        this._unfadedLayer = LayerMask.NameToLayer("FadingObject");
    }

    /// <summary>
    /// Linear search by renderer, so each renderer has at most one entry.
    /// </summary>
    FadeoutLOSInfo findLosInfo(Renderer r)
    {
        foreach (var losInfo in this.fadedOutObjects)
        {
            if (r == losInfo.renderer)
                return losInfo;
        }
        return null;
    }

    /// <summary>
    /// For a new renderer, it builds one transparent material per original, copying texture and
    /// color with alpha forced to 1 so the fade starts from fully visible, and assigns the copies
    /// as the renderer's shared materials. For a known renderer, it only marks the renderer to keep
    /// fading out.
    /// </summary>
    void addToFadeMap(Renderer hitRenderer, Collider hitCollider)
    {

        if (hitRenderer != null && hitRenderer.enabled)
        {
            FadeoutLOSInfo losInfo = findLosInfo(hitRenderer);
            if (losInfo == null)
            {
                losInfo = new FadeoutLOSInfo();
                losInfo.originalMaterials = hitRenderer.sharedMaterials;
                losInfo.alphaMaterials = new Material[losInfo.originalMaterials.Length];
                losInfo.renderer = hitRenderer;
                losInfo.hitCollider = hitCollider;

                for (int i = 0; i < losInfo.originalMaterials.Length; ++i)
                {
                    Material alphaMat = new Material(Shader.Find("Transparent/Diffuse with Shadow"));

                    alphaMat.mainTexture = losInfo.originalMaterials[i].mainTexture;
                    alphaMat.color = losInfo.originalMaterials[i].color;
                    alphaMat.color = new Color(alphaMat.color.r, alphaMat.color.g, alphaMat.color.b, 1);

                    losInfo.alphaMaterials[i] = alphaMat;
                }
                hitRenderer.sharedMaterials = losInfo.alphaMaterials;
                fadedOutObjects.Add(losInfo);

            }
            else
            {
                losInfo.needFadeOut = true;
            }
        }
    }

    // LateUpdate is called once per frame
    public void LateUpdate(){
        // The origin is pushed behind the camera: with the target at 0 and the camera at z = -10,
        // the origin is at z = -30 and maxDistance is 30, so objects just behind the camera are
        // caught too.
        Vector3 origin = transform.position + (transform.position - target.position)*2f;
        Vector3 destination = target.position;

        float maxDistance = Vector3.Distance(destination, origin);

        // Resetting the flags first means anything the cast misses this frame starts fading back
        // in.
        foreach (var losInfo in fadedOutObjects)
        {
            losInfo.needFadeOut = false;
        }

        RaycastHit[] hits;
         hits = Physics.SphereCastAll(origin, occlusionRadius, (destination - origin), maxDistance, layerMask);
        foreach (RaycastHit hit in hits)
        {
            foreach (var hitRenderer in hit.collider.GetComponentsInChildren<Renderer>())
            {
                addToFadeMap(hitRenderer, hit.collider);
            }
        }

        // Alpha changes by this amount per frame; at fadeSpeed 1, going from 1 to 0.3 takes 0.7 s
        // whatever the frame rate.
        float fade = fadeSpeed * Time.deltaTime;

        for (int i = 0; i < fadedOutObjects.Count; ++i)
        {
            FadeoutLOSInfo info = fadedOutObjects[i];
            // A destroyed collider compares equal to null in Unity, so its entry is dropped and
            // its material copies are freed.
            if (info.hitCollider == null)
            {
                foreach (var mat in info.alphaMaterials)
                {
                    GameObject.Destroy(mat);
                }
                fadedOutObjects.RemoveAt(i);
                // RemoveAt shifts later entries down, so the index steps back to avoid skipping
                // one.
                --i;
                continue;
            }

            if (info.needFadeOut)
            {
                if (info.hitCollider.gameObject.layer != _fadedLayer)
                   info.hitCollider.gameObject.layer = _fadedLayer;

                foreach (var alphaMat in info.alphaMaterials)
                {
                    float newAlpha = alphaMat.color.a;
                    newAlpha -= fade;
                    // Alpha stops at fadedOutAlpha and never goes below it.
                    newAlpha = Mathf.Max(newAlpha, fadedOutAlpha);
                    alphaMat.color = new Color(alphaMat.color.r, alphaMat.color.g, alphaMat.color.b, newAlpha);
                }

            }
            else
            {
                if (info.hitCollider.gameObject.layer != _unfadedLayer)
                    info.hitCollider.gameObject.layer = _unfadedLayer;

                int doneCount = 0;
                foreach (var alphaMat in info.alphaMaterials)
                {
                    float newAlpha = alphaMat.color.a;
                    newAlpha += fade;
                    newAlpha = Mathf.Min(newAlpha, 1f);
                    alphaMat.color = new Color(alphaMat.color.r, alphaMat.color.g, alphaMat.color.b, newAlpha);

                    if (newAlpha >= 1f)
                        doneCount++;
                }

                // The originals are restored only when every copy has reached full alpha, so the
                // renderer does not pop back while still partly faded.
                if (doneCount == info.alphaMaterials.Length)
                {
                    // The renderer may already be destroyed; the material copies are still cleaned
                    // up.
                    if (info.renderer)
                        info.renderer.sharedMaterials = info.originalMaterials;

                    foreach (var mat in info.alphaMaterials)
                    {
                        GameObject.Destroy(mat);
                    }

                    fadedOutObjects.RemoveAt(i);
                    --i;
                }
            }
        }
    }
}
