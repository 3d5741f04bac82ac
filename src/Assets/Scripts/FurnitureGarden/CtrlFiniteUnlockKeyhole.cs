/*
 * Finite action controller whose per-tick step performs no action.
 */
using UnityEngine;
public class CtrlFiniteUnlockKeyhole : CtrlFinite
{
    public override void ticked()
    {
    }
}
