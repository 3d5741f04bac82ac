/*
 * Evaluates the condition once when started, then ticks only the true or the false chain until
 * that chain stops, and finishes after that. Both chains are set ticking at start, and both are
 * stopped when this action stops. The cached result is saved and restored, so a loaded action
 * continues on the same branch.
 */
using UnityEngine;

public class CtrlFiniteCondition : CtrlFinite, ISavableObject
{

    public Condition condition;
    public CtrlFinite actionChainTrue;
    public CtrlFinite actionChainFalse;
    private bool conditionCache;

    public override void started()
    {
        if (condition == null)
        {
            conditionCache = false;
            // With no condition, neither chain is started, so the first tick takes the false
            // branch and finishes unless that chain is already ticking.
            return;
        }

        if (actionChainFalse != null)
        {
            actionChainFalse.isTicking = true;
        }
        if (actionChainTrue != null)
        {
            actionChainTrue.isTicking = true;
        }

        if (condition.checkCondition())
        {
            conditionCache = true;
        }
        else
        {
            conditionCache = false;
        }
    }

    public override void ticked()
    {
        if (conditionCache)
        {
            // A chain that has finished has set itself to not ticking, which is how the end of the
            // branch is detected.
            if (actionChainTrue != null && actionChainTrue.isTicking)
            {
                actionChainTrue.tick();
            }
            else
            {
                finish();
            }
        }
        else
        {
            if (actionChainFalse != null && actionChainFalse.isTicking)
            {
                actionChainFalse.tick();
            }
            else
            {
                finish();
            }
        }
    }

    public override void stopped()
    {
        if (actionChainFalse != null)
        {
            actionChainFalse.isTicking = false;
        }
        if (actionChainTrue != null)
        {
            actionChainTrue.isTicking = false;
        }
    }


    public override SaveData getSaveObject()
    {
        SaveData saveData = base.getSaveObject();
        saveData.addData("conditionCache", conditionCache);
        return saveData;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        base.setLoadedData(loadedData);
        if (loadedData != null)
            conditionCache = (bool)loadedData.getData("conditionCache");
    }
}
