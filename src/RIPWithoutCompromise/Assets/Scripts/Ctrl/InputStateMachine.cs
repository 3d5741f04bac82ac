/*
 * Keeps a stack of input contexts in which the last list element is the active one. The
 * constructor builds one instance of each context and makes the menu context active. changeState
 * moves a context to the top, keeping each context in the stack at most once, and removeState
 * drops a context from any position.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputStateMachine
{
    private InputState _ingameInput;
    private InputState _menuInput;
    private InputState _panelInput;
    private InputState _inventoryInput;
    private InputState _cutsceneInput;

    private List<InputState> _stateStack = new List<InputState>();

    public InputStateMachine()
    {
        _ingameInput = new InputStateIngame();
        _menuInput = new InputStateMenu();
        _panelInput = new InputStatePanel();
        _inventoryInput = new InputStateInventory();
        _cutsceneInput = new InputStateCutscene();

        changeState(_menuInput);
    }
    
    public InputState ingameInput
    {
        get { return _ingameInput; }
    }
    
    public InputState menuInput
    {
        get { return _menuInput; }
    }

    public InputState panelInput
    {
        get { return _panelInput; }
    }

    public InputState inventoryInput
    {
        get { return _inventoryInput; }
    }

    public InputState cutsceneInput
    {
        get { return _cutsceneInput; }
    }

    /// <summary>
    /// Returns the state just below the new top. Trace: with [menu, ingame], changeState(menu)
    /// removes menu, appends it to give [ingame, menu], and returns ingame. If the state is already
    /// on top, nothing changes.
    /// </summary>
    public InputState changeState(InputState newState)
    {
        if (newState != getState())
        {
            _stateStack.Remove(newState);
            _stateStack.Add(newState);
        }
        return getLastState();
    }

    public InputState removeState(InputState state)
    {
        _stateStack.Remove(state);
        // Returns the new top, or a null state if the stack is now empty.
        return getState();
    }

    public InputState getState()
    {
        if (_stateStack.Count > 0)
        {
            return _stateStack[_stateStack.Count - 1];
        }
        // A fresh null state is returned on each call when the stack is empty, so it never matches
        // any stacked state by reference.
        return new InputStateNull();
    }

    public InputState getLastState()
    {
        if (_stateStack.Count > 1)
        {
            return _stateStack[_stateStack.Count - 2];
        }
        // With fewer than two entries, the current state, or a null state, is returned instead.
        return getState();
    }
}
