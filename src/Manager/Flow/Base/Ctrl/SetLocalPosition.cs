/*
 * Moves a transform to a fixed local position when the step starts and ends at once, skipping a
 * missing target without a message. The target's transform is saved and restored through
 * SaveData's transform helpers.
 */
using UnityEngine;
public class SetLocalPosition : CtrlFinite, ISavableObject
{
    public Transform targetTransform;
    public Vector3 localPosition = Vector3.zero;

    public override void started()
    {
        if (targetTransform != null)
        {
            targetTransform.localPosition = localPosition;
        }
        finish();
    }

    public override void ticked()
    {
    }

    public override SaveData getSaveObject()
    {
        SaveData saveData = base.getSaveObject();
        if (targetTransform != null)
        {
            saveData.addTransformData(targetTransform.gameObject);
        }

        return saveData;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        base.setLoadedData(loadedData);
        if (targetTransform != null)
        {
            loadedData.getTransformData(targetTransform.gameObject);
        }
    }

}
