/*
 * Draws a sprite cursor in place of the system cursor and picks its animation clip from a
 * CursorType. changeCursor maps each type to a clip name and remembers the requested type. While a
 * controller is enabled, it turns the generic INTERACT, TALK, GRAB and ITEMNEEDED types into their
 * XBOX variants. Start subscribes inputChanged to the settings' input-change event, and
 * inputChanged replays the remembered type with force so the clip follows the new input mode.
 * setPosition moves the sprite to a screen point through the GUI camera.
 */
using UnityEngine;

[System.Serializable]
public class MouseDisplay : MonoBehaviour
{
    public tk2dAnimatedSprite cursorAnimations;

    /// <summary>
    /// Starts at the enum's default value, so a first request for that same value is ignored unless
    /// it is forced.
    /// </summary>
    CursorType currentType;
    /// <summary>
    /// This is the clip name passed to Play. It is kept across calls, so NONE and any type without
    /// a case replay whatever clip was chosen last.
    /// </summary>
    string currentAnimation = "InteractActive";

    public void Awake()
    {
        // Hides the operating-system cursor so only this sprite shows.
        Screen.showCursor = false;
    }

    public void Start()
    {
        // Removing before adding keeps the handler from being attached twice if Start runs again.
        // Removing a handler that is not attached does nothing.
        Manager.settings.eInputChange -= inputChanged;
        Manager.settings.eInputChange += inputChanged;
    }

    public void changeCursor(CursorType cursorType)
    {
        // Not forced, so a request for the type already shown changes nothing.
        changeCursor(cursorType, false);
    }

    public void changeCursor(CursorType cursorType, bool force)
    {
        // All work is skipped when the type is unchanged unless forced, which is how inputChanged
        // re-applies the same type.
        if (currentType != cursorType || force)
        {
            // Unity's overloaded comparison makes a destroyed component equal null, so calls that
            // arrive after destruction do nothing.
            if (this != null)
            {
                if (cursorType == CursorType.NONE)
                {
                    // NONE only hides the renderer. The clip name stays, and that clip is still
                    // played below.
                    renderer.enabled = false;
                }
                else
                {
                    renderer.enabled = true;
            
                    switch(cursorType)
                    {
                        case CursorType.INTERACT:

                            // With a controller the request is redirected. The nested call sets
                            // and plays the XBOX clip and records INTERACT_XBOX. This call then
                            // records INTERACT and plays the same clip again. Keeping the generic
                            // type lets inputChanged switch back to the mouse clip once the
                            // controller is off.
                            if (Manager.settings.controllerEnabled)
                            {
                                changeCursor(CursorType.INTERACT_XBOX);
                                break;
                            }
                            else
                            {
                                currentAnimation = "InteractActive";
                            }

                            break;

                        case CursorType.INTERACT_PS:
                            currentAnimation = "InteractActivePS";

                            break;

                        case CursorType.INTERACT_XBOX:
                            currentAnimation = "InteractActiveXBOX";

                            break;

                        case CursorType.INTERACT_FAR:
                            currentAnimation = "InteractInactive";

                            break;

                        case CursorType.TALK:

                            // Same redirect as INTERACT. Every TALK variant uses the one
                            // TalkActive clip, so only the stored type differs between them.
                            if (Manager.settings.controllerEnabled)
                            {
                                changeCursor(CursorType.TALK_XBOX);
                                break;
                            }
                            else
                            {
                                currentAnimation = "TalkActive";
                            }

                            break;

                        case CursorType.TALK_PS:
                            currentAnimation = "TalkActive";

                            break;

                        case CursorType.TALK_XBOX:
                            currentAnimation = "TalkActive";

                            break;

                        case CursorType.TALK_FAR:
                            currentAnimation = "TalkActive";

                            break;

                        case CursorType.INTERACT_NOT:
                            currentAnimation = "InteractActiveNot";

                            break;

                        case CursorType.INTERACT_FAR_NOT:
                            currentAnimation = "InteractInactiveNot";

                            break;

                        case CursorType.LOOK:
                            currentAnimation = "LookActive";

                            break;

                        case CursorType.GRAB:

                            // Same redirect as INTERACT, here to GRAB_XBOX.
                            if (Manager.settings.controllerEnabled)
                            {
                                changeCursor(CursorType.GRAB_XBOX);
                                break;
                            }
                            else
                            {
                                currentAnimation = "GrabActive";
                            }

                            break;

                        case CursorType.GRAB_PS:
                            currentAnimation = "GrabActivePS";

                            break;

                        case CursorType.GRAB_XBOX:
                            currentAnimation = "GrabActiveXBOX";

                            break;

                        case CursorType.GRAB_FAR:
                            currentAnimation = "GrabInactive";

                            break;

                        case CursorType.GRAB_NOT:
                            currentAnimation = "GrabActiveNot";
                            break;

                        case CursorType.GRAB_FAR_NOT:
                            currentAnimation = "GrabInactiveNot";
                            break;

                        case CursorType.ITEMNEEDED:

                            // Same redirect as INTERACT, here to ITEMNEEDED_XBOX.
                            if (Manager.settings.controllerEnabled)
                            {
                                changeCursor(CursorType.ITEMNEEDED_XBOX);
                                break;
                            }
                            else
                            {
                                currentAnimation = "ItemNeededActive";
                            }

                            break;

                        case CursorType.ITEMNEEDED_PS:
                            currentAnimation = "ItemNeededActivePS";

                            break;

                        case CursorType.ITEMNEEDED_XBOX:
                            currentAnimation = "ItemNeededActiveXBOX";

                            break;

                        case CursorType.ITEMNEEDED_FAR:
                            currentAnimation = "ItemNeededInactive";
                            break;

                        case CursorType.ITEMNEEDED_NOT:
                            currentAnimation = "ItemNeededActiveNot";

                            break;

                        case CursorType.ITEMNEEDED_FAR_NOT:
                            currentAnimation = "ItemNeededInactiveNot";

                            break;

                        case CursorType.SLIDER:
                            currentAnimation = "SliderPS";
                            break;

                        case CursorType.PUTT_ON:
                            currentAnimation = "PuttOn";
                            break;

                        case CursorType.NORMAL:
                            currentAnimation = "Normal";
                            break;
                    }
                }

                // Records the type that was requested, not a redirected one. The clip is played
                // even for NONE while the renderer is hidden.
                currentType = cursorType;
                cursorAnimations.Play(currentAnimation);
            }
        }
    }

    public void setPosition(Vector3 inScreenPosition)
    {
        // Depth is zeroed so only the screen x and y of the input matter.
        inScreenPosition.z = 0f;
        // The world point converted through the GUI camera is shifted 0.5 along world z before it
        // is applied.
        transform.position = Manager.guiCamera.camera.ScreenToWorldPoint(inScreenPosition) + new Vector3(0f, 0f, 0.5f);
    }

    public void playCursorAnimation()
    {
        // Plays without a clip name, unlike changeCursor, which always passes currentAnimation.
        cursorAnimations.Play();
    }

    public void stopCursorAnimation()
    {
    }

    public void inputChanged(Settings s)
    {
        // Forced because the type itself has not changed. Only the controller setting that
        // changeCursor reads has.
        changeCursor(currentType, true);
    }
}
