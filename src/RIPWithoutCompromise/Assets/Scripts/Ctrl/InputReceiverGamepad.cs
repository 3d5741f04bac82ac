/*
 * Reads a gamepad, with Return and Escape as extra action and back keys, and feeds the mediator
 * while the controller setting is on. Buttons report on release, except the hotspot, which reports
 * while held or while the trigger axis is positive. Mouse-down and drop-item are never reported.
 * While inactive, inactiveUpdate reports any gamepad axis or listed button to
 * lookForInputController.
 */
using UnityEngine;

public class InputReceiverGamepad : InputReceiver
{
    public CtrlLookForInputController lookForInputController;

    public override bool getAction()
    {
        return (Input.GetButtonUp("joystick button 0") || Input.GetKeyUp(KeyCode.Return));
    }

    public override bool getMouseDownAction()
    {
        return (false);
    }

    public override bool getBack()
    {
        return (Input.GetButtonUp("joystick button 1") || Input.GetKeyUp(KeyCode.Escape));
    }

    public override bool getDropItem()
    {
        return (false);
    }

    public override bool getToggleMenu()
    {
        return (Input.GetButtonUp("joystick button 7"));
    }

    public override bool getToggleInventory()
    {
        return (Input.GetButtonUp("joystick button 3"));
    }

    public override bool getToggleDiary()
    {
        return (Input.GetButtonUp("joystick button 5"));
    }

    public override bool getShowHotspot()
    {
        return (Input.GetButton("joystick button 4") || Input.GetAxis("triggerAxis") > 0f);
    }

    public override Vector3 getMovement()
    {
        Vector3 leftStick = new Vector3(Input.GetAxis("X axis"), 0f, Input.GetAxis("Y axis"));
        Vector3 dPad = new Vector3(-Input.GetAxis("dPadHorizontal"), 0f, -Input.GetAxis("dPadVertical"));
        // The stronger of stick and d-pad wins. Example: stick (0.2, 0, 0.3) has magnitude about
        // 0.36, and d-pad (-1, 0, 0) has magnitude 1, so the d-pad is returned; on a tie the d-pad
        // is also returned.
        if (leftStick.magnitude > dPad.magnitude)
        {
            return leftStick;
        }
        return dPad;
    }
    
    public override Vector3 getSelect()
    {
        Vector3 rightStick = new Vector3(Input.GetAxis("4th axis"), Input.GetAxis("5th axis"), 0f);
        // The Horizontal/Vertical axes are used only when the right stick reads exactly zero on
        // both axes.
        if (rightStick.Equals(Vector3.zero))
        {
            rightStick = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0f);
        }
        return rightStick;
    }

    public override Vector3 getOptionAxis()
    {
        return Vector3.zero;
    }
    
    public override Vector3 getCursor()
    {
        // The cursor still follows the mouse position in gamepad mode.
        return Input.mousePosition;
    }

    public override void inputChangedHandler(Settings settings)
    {
        // Active exactly when the controller setting is on.
        _active = settings.controllerEnabled;
    }
    
    public override void inactiveUpdate()
    {
        // Any nonzero gamepad axis, or the release of any listed button, counts as gamepad use
        // while the keyboard is active.
        if (Input.GetAxis("X axis") != 0f ||
            Input.GetAxis("Y axis") != 0f ||
            Input.GetAxis("4th axis") != 0f ||
            Input.GetAxis("5th axis") != 0f ||
            Input.GetAxis("dPadHorizontal") != 0f ||
            Input.GetAxis("dPadVertical") != 0f ||
            Input.GetAxis("triggerAxis") != 0f ||
            Input.GetButtonUp("joystick button 5") ||
            Input.GetButtonUp("joystick button 4") ||
            Input.GetButtonUp("joystick button 3") ||
            Input.GetButtonUp("joystick button 7") ||
            Input.GetButtonUp("joystick button 1") ||
            Input.GetButtonUp("joystick button 0"))
        {
            lookForInputController.gamepadHasInactiveInput();
        }
    }
}
