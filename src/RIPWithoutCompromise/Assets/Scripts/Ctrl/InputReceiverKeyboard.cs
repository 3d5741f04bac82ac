/*
 * Reads keyboard and mouse for the mediator and is active only while the controller setting is
 * off, the reverse of the gamepad receiver. Buttons report on release, the mouse-down action on
 * press, and the hotspot while Space is held.
 */
using UnityEngine;

public class InputReceiverKeyboard : InputReceiver
{
    public override bool getAction()
    {
        return (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Return));
    }

    public override bool getMouseDownAction()
    {
        return (Input.GetMouseButtonDown(0));
    }

    public override bool getBack()
    {
        return (Input.GetKeyUp(KeyCode.Escape));
    }

    public override bool getDropItem()
    {
        return (Input.GetMouseButtonUp(1));
    }

    public override bool getToggleMenu()
    {
        return (Input.GetKeyUp(KeyCode.P));
    }

    public override bool getToggleInventory()
    {
        // Any scroll-wheel movement in a frame also counts as an inventory toggle.
        return (Input.GetKeyUp(KeyCode.I) || Input.GetKeyUp(KeyCode.E) || Input.GetAxis("Mouse ScrollWheel") != 0f);
    }

    public override bool getToggleDiary()
    {
        return (Input.GetKeyUp(KeyCode.M) || Input.GetKeyUp(KeyCode.Q));
    }

    public override bool getShowHotspot()
    {
        return (Input.GetKey(KeyCode.Space));
    }

    public override Vector3 getMovement()
    {
        return new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
    }

    public override Vector3 getOptionAxis()
    {
        return Vector3.zero;
    }

    public override Vector3 getSelect()
    {
        // Keypad keys give one step on the frame they are released. Example: Keypad6 and Keypad8
        // released together give (1, 1, 0); Keypad4 and Keypad6 together cancel to x = 0.
        int up = (Input.GetKeyUp(KeyCode.Keypad8) ? 1 : 0);
        int down = (Input.GetKeyUp(KeyCode.Keypad2) ? 1 : 0);
        int left = (Input.GetKeyUp(KeyCode.Keypad4) ? 1 : 0);
        int right = (Input.GetKeyUp(KeyCode.Keypad6) ? 1 : 0);
        return new Vector3((right - left), (up - down));
    }
    
    public override Vector3 getCursor()
    {
        return Input.mousePosition;
    }

    public override void inputChangedHandler(Settings settings)
    {
        // Active exactly when the controller setting is off.
        _active = !settings.controllerEnabled;
    }
}
