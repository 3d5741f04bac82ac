/*
 * Holds, for one input context, an ordered list of command objects per input kind and runs them
 * when the matching do...Commands method is called. Callers register and unregister commands with
 * the add and remove methods. Each do method passes the press, the key-down flag or the axis to
 * every command in its list, in registration order. Subclasses may override the virtual do
 * methods.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class InputState
{
    /// <summary>
    /// Input Handlers
    /// </summary>
    private List<IKeyCommand> actionHandlers = new List<IKeyCommand>();
    /// <summary>
    /// Each list serves one input kind; an empty list makes its do method a no-op.
    /// </summary>
    private List<IKeyCommand> mouseDownActionHandlers = new List<IKeyCommand>();
    private List<IKeyCommand> backHandlers = new List<IKeyCommand>();
    private List<IKeyCommand> dropItemHandlers = new List<IKeyCommand>();
    private List<IKeyCommand> toggleMenuHandlers = new List<IKeyCommand>();
    private List<IKeyCommand> toggleInventoryHandlers = new List<IKeyCommand>();
    private List<IKeyCommand> toggleDiaryHandlers = new List<IKeyCommand>();
    private List<IKeyDownCommand> showHotspotHandlers = new List<IKeyDownCommand>();
    private List<IAxisCommand> movementHandlers = new List<IAxisCommand>();
    private List<IAxisCommand> selectHandlers = new List<IAxisCommand>();
    private List<IAxisCommand> cursorHandlers = new List<IAxisCommand>();

    /// <summary>
    /// Lists accept duplicates, so a command added twice runs twice per trigger.
    /// </summary>
    public void addActionHandler(IKeyCommand hnd)
    {
        actionHandlers.Add(hnd);
    }

    public void addMouseDownActionHandler(IKeyCommand hnd)
    {
        mouseDownActionHandlers.Add(hnd);
    }

    public void addBackHandler(IKeyCommand hnd)
    {
        backHandlers.Add(hnd);
    }

    public void addDropItemHandler(IKeyCommand hnd)
    {
        dropItemHandlers.Add(hnd);
    }

    public void addToggleMenuHandlers(IKeyCommand hnd)
    {
        toggleMenuHandlers.Add(hnd);
    }

    public void addToggleInventoryHandlers(IKeyCommand hnd)
    {
        toggleInventoryHandlers.Add(hnd);
    }

    public void addToggleDiaryHandlers(IKeyCommand hnd)
    {
        toggleDiaryHandlers.Add(hnd);
    }

    public void addShowHotspotHandlers(IKeyDownCommand hnd)
    {
        showHotspotHandlers.Add(hnd);
    }

    public void addMovementHandler(IAxisCommand hnd)
    {
        movementHandlers.Add(hnd);
    }

    public void addSelectHandler(IAxisCommand hnd)
    {
        selectHandlers.Add(hnd);
    }

    public void addCursorHandler(IAxisCommand hnd)
    {
        cursorHandlers.Add(hnd);
    }

    /// <summary>
    /// Removes only the first matching occurrence; removing a command that was never added changes
    /// nothing.
    /// </summary>
    public void removeActionHandler(IKeyCommand hnd)
    {
        actionHandlers.Remove(hnd);
    }

    public void removeMouseDownActionHandler(IKeyCommand hnd)
    {
        mouseDownActionHandlers.Remove(hnd);
    }

    public void removeBackHandler(IKeyCommand hnd)
    {
        backHandlers.Remove(hnd);
    }

    public void removeDropItemHandler(IKeyCommand hnd)
    {
        dropItemHandlers.Remove(hnd);
    }

    public void removeToggleMenuHandlers(IKeyCommand hnd)
    {
        toggleMenuHandlers.Remove(hnd);
    }

    public void removeToggleInventoryHandlers(IKeyCommand hnd)
    {
        toggleInventoryHandlers.Remove(hnd);
    }

    public void removeToggleDiaryHandlers(IKeyCommand hnd)
    {
        toggleDiaryHandlers.Remove(hnd);
    }

    public void removeShowHotspotHandlers(IKeyDownCommand hnd)
    {
        showHotspotHandlers.Remove(hnd);
    }

    public void removeMovementHandler(IAxisCommand hnd)
    {
        movementHandlers.Remove(hnd);
    }

    public void removeSelectHandler(IAxisCommand hnd)
    {
        selectHandlers.Remove(hnd);
    }

    public void removeCursorHandler(IAxisCommand hnd)
    {
        cursorHandlers.Remove(hnd);
    }

    #region CALL_COMMANDS

    //Action
    public virtual void doActionCommands()
    {
        callKeyCommands(actionHandlers);
    }

    //Action-MouseDown
    public virtual void doMouseDownActionCommands()
    {
        callKeyCommands(mouseDownActionHandlers);
    }

    //Back-Pressed
    public virtual void doBackCommands()
    {
        callKeyCommands(backHandlers);
    }

    //Drop-Item
    public virtual void doDropItemCommands()
    {
        callKeyCommands(dropItemHandlers);
    }

    //Toggle-Menu
    public virtual void doToggleMenuCommands()
    {
        callKeyCommands(toggleMenuHandlers);
    }

    //Toggle-Inventory
    public virtual void doToggleInventoryCommands()
    {
        callKeyCommands(toggleInventoryHandlers);
    }

    //Toggle-Diary
    public virtual void doToggleDiaryCommands()
    {
        callKeyCommands(toggleDiaryHandlers);
    }

    //HotSpot_KEY_DOWN
    public virtual void doShowHotspotCommands(bool down)
    {
        // Every hotspot command receives the same held or released flag.
        callKeyDownCommands(showHotspotHandlers, down);
    }

    //Movement_AXIS
    public virtual void doMovementCommands(Vector3 axis)
    {
        callAxisCommands(movementHandlers, axis);
    }

    //Select_AXIS
    public virtual void doSelectCommands(Vector3 axis)
    {
        callAxisCommands(selectHandlers, axis);
    }

    //CURSOR_AXIS
    public virtual void doCursorCommands(Vector3 axis)
    {
        callAxisCommands(cursorHandlers, axis);
    }

    #endregion CALL_COMMANDS

    #region CALL_INPUT_COMMANDS

    /// <summary>
    /// Commands must not add to or remove from the list being iterated: List enumeration throws
    /// InvalidOperationException when the list changes during a foreach.
    /// </summary>
    protected void callKeyCommands(List<IKeyCommand> hndlrs)
    {
        foreach (IKeyCommand command in hndlrs)
        {
            command.execute();
        }
    }

    protected void callAxisCommands(List<IAxisCommand> hndlrs, Vector3 axis)
    {
        foreach (IAxisCommand command in hndlrs)
        {
            command.execute(axis);
        }
    }

    protected void callKeyDownCommands(List<IKeyDownCommand> hndlrs, bool down)
    {
        foreach (IKeyDownCommand command in hndlrs)
        {
            command.execute(down);
        }
    }

    #endregion
}
