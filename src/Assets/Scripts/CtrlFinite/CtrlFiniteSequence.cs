/*
 * Runs children in list order by ticking only the first one still ticking. It finishes when the
 * last child stops, when no child is ticking, on an empty list or on a null child.
 */
using System;
using UnityEngine;

public class CtrlFiniteSequence : CtrlFiniteComposite
{

    // Sequence only goes to the next action, if the current action is finished.
    public override void ticked()
    {
        if (actions.Count <= 0)
        {
            finish();
            return;
        }
        for (int i = 0; i < actions.Count; i++)
        {
            if (actions[i] != null)
            {
                if (actions[i].isTicking)
                {
                    actions[i].tick();
                    // Finishing in the same tick as the last child avoids one idle tick.
                    if (i + 1 >= actions.Count && actions[i].isTicking == false)
                    {
                        finish();
                    }
                    return;
                }
            }
            else
            {
                Manager.logger.error("Action is null!", this);
                finish();
                return;
            }
        }
        finish();
    }
}
