/*
 * Panel input context; it adds nothing to the InputState handler lists.
 */
using UnityEngine;

public class InputStatePanel : InputState
{
    
}
