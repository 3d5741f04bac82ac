/*
 * Polls Unity's joystick list every tick to track whether a game controller is attached, logging
 * connects and disconnects and keeping the controller settings toggle in step. When a pad is
 * unplugged while the setting is on, or pad input arrives while it is off, the toggle is clicked
 * so the setting flips through the normal UI path.
 */
#region Imports

using UnityEngine;

#endregion

public class CtrlLookForInputController : CtrlBase
{
    /// <summary>
    /// Last known connection state; it lets ticked log a connect only on the change from no pads to
    /// some.
    /// </summary>
    private bool controllerIsConnected;
    public Toggle controllerToggle;

    public void Start()
    {
        Manager.inputReceiverControllers.Add(this);

        if (Input.GetJoystickNames().Length > 0)
        {
            controllerIsConnected = true;
            controllerToggle.setElementActive(true);
            // For two pads named A and B the log line ends in "A, B"; the separator is skipped
            // after the last name.
            string info = "Connected game controller(s): ";
            for (int i = 0; i < Input.GetJoystickNames().Length; i++)
            {
                info += Input.GetJoystickNames()[i];
                if (i < Input.GetJoystickNames().Length-1)
                {
                    info += ", ";
                }
            }
            Manager.logger.info(info, this);
        }
        else
        {
            controllerIsConnected = false;
            controllerToggle.setElementActive(false);
            Manager.logger.info("No game controller connected.", this);
        }
    }

    public override void ticked()
    {
        if (Input.GetJoystickNames().Length > 0)
        {
            if (!controllerIsConnected)
            {
                controllerConnected(Input.GetJoystickNames()[0]);
            }
            controllerIsConnected = true;
        }
        else
        {
            // Runs on every tick with no pad, but logs only when a connection was recorded and
            // clicks the toggle only while the setting is still enabled.
            disconnectController();
        }
    }

    private void controllerConnected(string inName)
    {
        Manager.logger.info("Controller: " + inName + " connected.", this);
        controllerToggle.setElementActive(true);
    }

    private void controllerDisconnected()
    {
        Manager.logger.info("Controller disconnected.");

        // uncheck controller button
        controllerToggle.setElementActive(false);
    }

    private void disconnectController()
    {
        if (controllerIsConnected)
        {
            controllerDisconnected();
        }

        if (Manager.settings.controllerEnabled)
        {
            // TOGGLE CHECKBOX SELECTED! -> update will trigger in settings again.
            controllerToggle.executeClick();
        }

        controllerIsConnected = false;
    }

    private void activateController()
    {
        if (controllerIsConnected)
        {
            if (!Manager.settings.controllerEnabled)
            {
                // input is about to enable controller
                // TOGGLE CHECKBOX SELECTED! -> update will trigger in settings again.
                controllerToggle.executeClick();
            }
        }
    }

    /// <summary>
    /// Entry point for gamepad input received while the pad is not the active input;
    /// activateController clicks the toggle only when a pad is connected and the setting is off,
    /// and otherwise changes nothing.
    /// </summary>
    public void gamepadHasInactiveInput()
    {
        activateController();
    }
}
