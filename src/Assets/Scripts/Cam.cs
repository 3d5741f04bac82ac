/*
 * Eases the transform toward a target position and rotation, and draws a full-screen overlay in
 * _fadeColor whose alpha is fadeValue. Both damp methods keep their velocities in fields between
 * calls, so they are meant to be called once per frame with the current target.
 */
using UnityEngine;

public class Cam : MonoBehaviour
{

    public float rotationDamp = 0.15f;
    public float movementDamp = 0.15f;
    private float angleVelocity = 0.0f;
    private Vector3 moveVelocity = Vector3.zero;

    private Color _fadeColor = Color.black;
    public float fadeValue = 0f;

    private Texture2D _whiteTex;

    /// <summary>
    /// Moves to position.
    /// </summary>
    /// <param name="inputPosition">Input position.</param>
    public void moveToPosition(Vector3 inputPosition)
    {
        transform.position = Vector3.SmoothDamp(transform.position, inputPosition, ref moveVelocity, movementDamp);
    }

    /// <summary>
    /// Rotates to rotation.
    /// </summary>
    /// <param name="inputRotation">Input rotation.</param>
    public void rotateToRotation(Quaternion inputRotation)
    {
        // The blend fraction is one SmoothDamp step from 0 toward 1, so its size comes from
        // rotationDamp and the carried angleVelocity, not from a fixed rate.
        transform.rotation = Quaternion.Lerp(transform.rotation, inputRotation, Mathf.SmoothDamp(0.0f, 1.0f, ref angleVelocity, rotationDamp));
    }

    /// <summary>
    /// Sets the screen fade.
    /// </summary>
    /// <param name="percent">Percent.</param>
    public void setScreenFade(float percent)
    {
        fadeValue = percent;
    }


    public void OnGUI()
    {
        if (fadeValue <= 0d)
        {
            return;
        }
        GUI.depth = 1;
        GUI.color = new Color(_fadeColor.r, _fadeColor.g, _fadeColor.b, fadeValue);
        // A 1x1 white texture stretched over the screen takes the tint set in GUI.color.
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), getWhiteTex());

        GUI.color = Color.white;
    }


    private Texture2D getWhiteTex()
    {
        // Uses Unity's object truth test, so a destroyed texture is also rebuilt.
        if (!_whiteTex)
        {
            _whiteTex = new Texture2D(1, 1);
            _whiteTex.SetPixel(0, 0, Color.white);
            _whiteTex.Apply();
            _whiteTex.hideFlags = HideFlags.HideAndDontSave;
        }
        return _whiteTex;
    }
}
