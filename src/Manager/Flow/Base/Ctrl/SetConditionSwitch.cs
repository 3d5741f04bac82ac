/*
 * Sets a ConditionSwitch's conditionMet flag to the configured value when the step starts and ends
 * at once. Saving stores a marker only while the switch still holds that value. Loading reapplies
 * the value when the marker exists.
 */
using UnityEngine;
public class SetConditionSwitch : CtrlFinite, ISavableObject
{
    public ConditionSwitch conditionSwitch;
    public bool conditionMet;

    public override void started()
    {
        conditionSwitch.conditionMet = conditionMet;
        finish();
    }

    public override void ticked()
    {
    }


    public override SaveData getSaveObject()
    {
        SaveData saveData = base.getSaveObject();
        // With no marker written, loading leaves the switch as it is.
        if (conditionSwitch.conditionMet == conditionMet)
        {
            saveData.addData("switched", true);
        }

        return saveData;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        base.setLoadedData(loadedData);
        if (loadedData.hasKey("switched"))
        {
            conditionSwitch.conditionMet = conditionMet;
        }
    }

}
