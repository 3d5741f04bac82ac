/*
 * Reveals a named map part in the diary, optionally first fading out a mask renderer, as a finite
 * controller step with savable fade progress. ticked drives the fade and calls finish when done;
 * the save methods let a fade stopped mid-way resume at the same alpha after loading.
 */
using UnityEngine;

public class UnlockMapPart : CtrlFinite, ISavableObject
{
    private float elapsed;

    public string mapPartName = string.Empty;

    public float fadeSpeed = 0.2f;

    public Renderer mapPartMask;

    public override void ticked()
    {
        if (this.mapPartMask != null)
        {
            if (this.elapsed < 1f)
            {
                // The mask's alpha is 1 - elapsed. With the default fadeSpeed 0.2, elapsed reaches
                // 1 after about 5 seconds of accumulated deltaTime.
                this.elapsed += Time.deltaTime * this.fadeSpeed;
                this.mapPartMask.material.color = new Color(this.mapPartMask.material.color.r, this.mapPartMask.material.color.g, this.mapPartMask.material.color.b, 1f - this.elapsed);
            }
            else
            {
                this.mapPartMask.gameObject.SetActive(false);
                // elapsed is reset so that a later run of this step fades from fully opaque again.
                this.elapsed = 0f;
                Manager.diary.unlockMapPart(this.mapPartName);
                this.finish();
            }
        }
        else
        {
            Manager.diary.unlockMapPart(this.mapPartName);
            this.finish();
        }
    }

    public override SaveData getSaveObject()
    {
        SaveData saveObject = base.getSaveObject();
        if (this.mapPartMask != null)
        {
            // Written only when a mask exists; setLoadedData applies it only if the key is
            // present.
            saveObject.addData("maskIsActive", this.mapPartMask.gameObject.activeSelf);
        }
        saveObject.addData("maskFadeElapsed", this.elapsed);
        return saveObject;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        base.setLoadedData(loadedData);
        if (loadedData.hasKey("maskIsActive"))
        {
            this.mapPartMask.gameObject.SetActive((bool)loadedData.getData("maskIsActive"));
        }
        // Always written by getSaveObject, so data saved by this class always carries this key.
        this.elapsed = (float)loadedData.getData("maskFadeElapsed");
    }
}
