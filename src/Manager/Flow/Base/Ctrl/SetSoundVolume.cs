/*
 * Sets the volume of an AudioController audio item to targetVolume when the step starts and ends
 * at once. Saving writes a marker only while the item's volume still equals targetVolume. Loading
 * applies the targetVolume field, not the stored number, when that marker exists.
 */
using UnityEngine;
public class SetSoundVolume : CtrlFinite, ISavableObject
{
    public string sound;
    public float targetVolume;

    public override void started()
    {
        if (sound != string.Empty)
        {
            AudioController.GetAudioItem(sound).Volume = targetVolume;
        }
        else
        {
            Manager.logger.error("audio item is null.", this);
        }
        finish();
    }

    public override void ticked()
    {
    }


    public override SaveData getSaveObject()
    {
        SaveData saveData = base.getSaveObject();
        // An empty ID skips the check, so no marker is saved.
        if (sound != string.Empty)
        {
            if (targetVolume == AudioController.GetAudioItem(sound).Volume)
            {
                saveData.addData("soundVolume", targetVolume);
            }
        }

        return saveData;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        base.setLoadedData(loadedData);
        if (loadedData.hasKey("soundVolume"))
        {
            AudioController.GetAudioItem(sound).Volume = targetVolume;
        }
    }
}
