/*
 * A cutscene action that sways this object along X by moving a pivot inserted above it; only the
 * Sine type moves anything.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[AddComponentMenu("Cutscene/Actions/Shake")]
[CutsceneEventOverrideNameAttribute("Shake")]
public class Action_Shake : CutsceneAction
{
    public ShakeType type;
    public float maxOffset = 1f;
    public float speed = 1f;
    private float sineAngle;
    private GameObject shakePivot;

    private void Awake()
    {
        // The new pivot takes this object's place under the old parent, so the shake moves the
        // object without touching its own local position.
        this.shakePivot = new GameObject("shakePivot");
        this.shakePivot.transform.position = this.gameObject.transform.position;
        this.shakePivot.transform.parent = this.gameObject.transform.parent;
        this.gameObject.transform.parent = this.shakePivot.transform;
    }

    [CutsceneActionAttribute("Shake X")]
    public void ShakeX(float value)
    {
        if (Application.isPlaying)
        {
            if (type != ShakeType.Sine)
              return;
            sineAngle += this.speed * Time.deltaTime;
            try {
            // Offset is sin(angle) × maxOffset × value, with the angle advancing speed radians per
            // second; maxOffset 1 and value 0.5 swing ±0.5 on the pivot's local X.
            this.shakePivot.transform.localPosition = new  Vector3(Mathf.Sin(this.sineAngle) * this.maxOffset * value, 0.0f, 0.0f);
            }
            catch
            {

            }

        }
    }

    public enum ShakeType
    {
        Sine,
        Triangle,
        Square,
    }
}
