/*
 * Empty context that InputStateMachine returns when its stack is empty.
 */
using UnityEngine;

public class InputStateNull : InputState
{
    
}
