/*
 * Polls one input device each frame and forwards the readings to CtrlInputMediator. Subclasses
 * supply the raw reads through the abstract get methods and decide in inputChangedHandler whether
 * they are active. Start subscribes that handler to the settings' input-change event and calls it
 * once, so _active matches the current setting straight away. While active, Update turns button
 * reads into do...Commands calls and passes axes on; while inactive it only calls inactiveUpdate.
 */
using UnityEngine;

public abstract class InputReceiver : MonoBehaviour
{
    public bool _active = false;

    private CtrlInputMediator inputMediatorController;
    private Vector3 selectAxis = Vector3.zero;

    public void Start()
    {
        inputMediatorController = Manager.inputMediatorController;
        // Removing before adding leaves exactly one subscription of this handler for this
        // instance.
        Manager.settings.eInputChange -= new Settings.InputChangeHandler(inputChangedHandler);
        Manager.settings.eInputChange += new Settings.InputChangeHandler(inputChangedHandler);
        inputChangedHandler(Manager.settings);
    }

    public void Update()
    {
        if (_active == true)
        {
            //Action
            if (getAction())
            {
                inputMediatorController.doActionCommands();
            }
            //Action MouseDown
            if (getMouseDownAction())
            {
                inputMediatorController.doMouseDownActionCommands();
            }
            //Back
            if (getBack())
            {
                inputMediatorController.doBackCommands();
            }
            //Drop Item
            if (getDropItem())
            {
                inputMediatorController.doDropItemCommands();
            }
            //Toggle Menu
            if (getToggleMenu())
            {
                inputMediatorController.doToggleMenuCommands();
            }
            //Toggle Inventory
            if (getToggleInventory())
            {
                inputMediatorController.doToggleInventoryCommands();
            }
            //Toggle Diary
            if (getToggleDiary())
            {
                inputMediatorController.doToggleDiaryCommands();
            }
            //Select
            selectAxis = getSelect();
            // The select axis is sent every frame, zero included, because the mediator's edge
            // detection re-arms only when it sees a zero axis.
            inputMediatorController.doSelectCommands(selectAxis);
            //Option
            selectAxis = getOptionAxis();
            // The option axis is forwarded only when nonzero, so an idle stick leaves any pending
            // option request untouched.
            if (selectAxis != Vector3.zero)
            {
                inputMediatorController.doOptionAxisCommands(selectAxis);
            }
            //Show Hotspot
            inputMediatorController.doShowHotspotCommands(getShowHotspot());
            //Movement
            inputMediatorController.doMovementCommands(getMovement());

            //Cursor
            inputMediatorController.doCursorCommands(getCursor());
        }
        else
        {
            // An inactive receiver forwards nothing; subclasses can still watch their device here.
            inactiveUpdate();
        }
    }

    /// <summary>
    /// By default an inactive receiver does nothing.
    /// </summary>
    public virtual void inactiveUpdate() { }

    public abstract bool getAction();

    public abstract bool getMouseDownAction();

    public abstract bool getBack();

    public abstract bool getDropItem();

    public abstract bool getToggleMenu();

    public abstract bool getToggleInventory();

    public abstract bool getToggleDiary();

    public abstract bool getShowHotspot();

    public abstract Vector3 getOptionAxis();

    public abstract Vector3 getMovement();

    public abstract Vector3 getSelect();
    
    public abstract Vector3 getCursor();

    /// <summary>
    /// Implementations set _active from the given settings. It is called on every settings input
    /// change and once from Start.
    /// </summary>
    public abstract void inputChangedHandler(Settings settings);
}
