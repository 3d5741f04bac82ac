/*
 * Starts a particle system when the step begins and ends the step once the particles stop. It ends
 * at once instead for looping systems or when noPause is set. Saving records whether the system's
 * object is active and playing, and loading restores both.
 */
using UnityEngine;
public class PlayParticles : CtrlFinite
{
    public ParticleSystem myParticleSystem;
    public bool noPause = false;

    public override void started()
    {
        // An inactive object is stopped before it is activated, so the Play() below starts a fresh
        // run.
        if (!myParticleSystem.gameObject.activeSelf)
        {
            myParticleSystem.Stop();
            myParticleSystem.gameObject.SetActive(true);
        }
        myParticleSystem.Play();

        // A looping system never stops by itself, so ticked() would never see isPlaying turn
        // false.
        if (myParticleSystem.loop || noPause)
        {
            finish();
        }
    }

    public override void ticked()
    {
        if (!myParticleSystem.isPlaying)
        {
            finish();
        }

    }

    public override SaveData getSaveObject()
    {
        SaveData saveData = base.getSaveObject();
        if (myParticleSystem != null)
        {
            saveData.addData("particl_active", myParticleSystem.gameObject.activeSelf);
            saveData.addData("particl_play", myParticleSystem.isPlaying);
        }

        return saveData;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        base.setLoadedData(loadedData);
        if (myParticleSystem != null)
        {
            myParticleSystem.gameObject.SetActive((bool)loadedData.getData("particl_active"));
            if (myParticleSystem.gameObject.activeSelf && (bool)loadedData.getData("particl_play"))
            {
                myParticleSystem.Play();
            }

            if (myParticleSystem.loop)
            {
                finish();
            }
        }

    }
}
