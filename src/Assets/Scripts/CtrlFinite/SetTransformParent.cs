/*
 * Reparents a target transform when started: under parent or, if that is unset, back under the
 * parent it had at Start. After duration seconds of ticks it moves the target under resetTo or
 * that original parent. A zero or negative duration finishes on the first tick and keeps the new
 * parent. Save data records whether the target sits under parent, together with its transform, and
 * the time left.
 */
using UnityEngine;

public class SetTransformParent : CtrlFinite
{

    public Transform parent;
    public Transform target;
    public Transform resetTo;
    public float duration;

    private Transform rootParent;
    private float timeLeft;

    public void Start()
    {
        // Captured once, so the original parent can be restored later.
        if (target != null)
            rootParent = target.transform.parent;
    }

    public override void started()
    {
        if (target != null)
        {
            if (parent != null)
            {
                target.transform.parent = parent;
            }
            else
            {
                target.transform.parent = rootParent;
            }
            timeLeft = duration;
        } else {
            finish();
            Manager.logger.error("Target Transform Missing!", this);
            Debug.LogError("Target Transform Missing!");
        }
    }

    public override void ticked()
    {
        if (timeLeft <= 0.0f) {
            // Only timed runs undo the reparenting.
            if(duration > 0.0f) {
                changeParent(resetTo);
            }
            finish();
        } else {
            timeLeft -= Time.deltaTime;
        }
    }

    public override void stopped() { 
        // Re-arms the countdown for the next run.
        timeLeft = duration;
    }

    private void changeParent(Transform t) { 
        if (t == null) {
            target.transform.parent = rootParent;
        } else {
            target.transform.parent = t;
        }
    }

    public override SaveData getSaveObject()
    {
        SaveData saveData = base.getSaveObject();
        if (target.transform.parent == parent)
        {
            saveData.addData("switch_parent", true);
            saveData.addTransformData(target.gameObject);
        }
        else
        {
            saveData.addData("switch_parent", false);
        }
        saveData.addData("parent_tl", timeLeft);
        return saveData;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        base.setLoadedData(loadedData);
        if ((bool)loadedData.getData("switch_parent"))
        {
            target.transform.parent = parent;
            loadedData.getTransformData(target.gameObject);
        }
        timeLeft = (float)loadedData.getData("parent_tl");
    }
}
