/*
 * Reparents the player under parent, or back under the parent it had at Start when parent is
 * unset. After duration seconds, if duration is positive, it moves the player under resetTo or
 * that original parent. Saving records whether the player is still under parent, along with its
 * transform and the remaining time. Loading restores all three.
 */
using UnityEngine;
public class SetPlayerParent : CtrlFinite, ISavableObject
{
    public Transform parent;
    public Transform resetTo;
    public float duration = 0.0f; //time after which to reset the parent; set to 0 or negative to keep this as permanent change!

    private Transform rootParent;
    private float timeLeft = 0;

    public void Start()
    {
        // The original parent is captured once and used as the fallback whenever a target parent
        // is null.
        rootParent = Manager.player.transform.parent;
    }

    public override void started()
    {
        if (parent != null)
        {
            Manager.player.transform.parent = parent;
        }
        else
        {
            Manager.player.transform.parent = rootParent;
        }
        // With a duration of 0 or less, the first tick finishes without resetting, so the change
        // stays.
        timeLeft = duration;
    }

    public override void ticked()
    {
        if (timeLeft <= 0)
        {
            if (duration > 0)
            {
                changeParent(resetTo);
            }
            finish();
        }
        else
        {
            timeLeft -= Time.deltaTime;
        }
    }

    public override void stopped()
    {
        // Restoring timeLeft makes a later run wait the full duration again.
        timeLeft = duration;
    }

    private void changeParent(Transform t)
    {
        if (t == null)
        {
            Manager.player.transform.parent = rootParent;
        }
        else
        {
            Manager.player.transform.parent = t;
        }
    }

    public override SaveData getSaveObject()
    {
        SaveData saveData = base.getSaveObject();
        // With parent unset, this is true only if the player currently has no parent at all.
        if (Manager.player.transform.parent == parent)
        {
            saveData.addData("switch_parent", true);
            saveData.addTransformData(Manager.player.gameObject);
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
            Manager.player.transform.parent = parent;
            // The saved transform is applied after reparenting, so it lands under the restored
            // parent.
            loadedData.getTransformData(Manager.player.gameObject);
        }
        timeLeft = (float)loadedData.getData("parent_tl");
    }

}
