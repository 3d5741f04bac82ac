/*
 * Ticks every child once per tick and finishes when none is still ticking; a null child logs an
 * error and finishes the action at once.
 */
using System;
using UnityEngine;

public class CtrlFiniteParallel : CtrlFiniteComposite
{
    public override void ticked()
    {
        for (int i = 0; i < actions.Count; i++)
        {
            if (actions[i] != null)
            {
                actions[i].tick();
            }
            else
            {
                Manager.logger.error("Action is null!", this);
                finish();
                return;
            }
        }

        // Parallel only goes to end, if every action is finished.
        if (actions.TrueForAll(a => !a.isTicking))
        {
            finish();
        }
    }
}
