/*
 * Base for actions that own a list of child actions. Starting or stopping it sets isTicking on
 * every non-null child, recursing through nested composites, while subclasses decide in ticked()
 * how the children run.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CtrlFiniteComposite : CtrlFinite
{

    public List<CtrlFinite> actions;

    public void Add(CtrlFinite action)
    {
        actions.Add(action);
    }

    public override void started()
    {
        setAllActions(this, true);
    }

    public override void stopped()
    {
        setAllActions(this, false);
    }

    public void setAllActions(CtrlFiniteComposite inFinte, bool inIsTicking)
    {
        foreach (CtrlFinite action in inFinte.actions)
        {
            if (action == null)
                continue;
            action.isTicking = inIsTicking;
            if (action is CtrlFiniteComposite)
            {
                // Setting a child composite to ticking does not call its started() until it ticks,
                // so its own children are set here directly.
                setAllActions((CtrlFiniteComposite)action, inIsTicking);
            }
        }
    }

    public new void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        for (int i = 0; i < actions.Count; i++)
        {
            if (actions[i] == null)
            {
                Gizmos.DrawIcon(this.transform.position, "chainbroken.png", true);
            }
        }
    }

}
