/*
 * Swaps a renderer's materials for materialArray; the renderer can be the player's skinned mesh.
 * If resetAfter is positive, the step waits that many seconds and swaps the previous materials
 * back; otherwise it ends on the first tick. Each swap passes the renderer to OutlineController.
 * Saving records whether the renderer shows materialArray, plus the remaining wait, and loading
 * reapplies both.
 */
using UnityEngine;
public class SetMaterials : CtrlFinite, ISavableObject
{
    public Material[] materialArray;
    public Renderer targetRenderer;
    public float resetAfter = -1; //if value > 0 then revert to original material(s) after
    public bool playerRenderer;

    private Material[] cacheMaterialArray;
    private float timeLeft = -1;

    public void Start()
    {
        if (playerRenderer)
        {
            try
            {
                // Any exception from the lookup is swallowed, leaving targetRenderer as assigned.
                targetRenderer = Manager.player.GetComponentInChildren<SkinnedMeshRenderer>();
            }
            catch { }
        }
    }

    public override void started()
    {
        // With the default of -1, ticked() sees timeLeft <= 0 on the first tick and finishes
        // without a revert.
        timeLeft = resetAfter;
        changeMaterials(materialArray);
    }

    public override void ticked()
    {
        if (timeLeft <= 0)
        {
            if (resetAfter > 0)
            {
                // cacheMaterialArray holds the materials from before the last swap, so this undoes
                // it.
                changeMaterials(cacheMaterialArray);
            }
            finish();
        }
        else
        {
            timeLeft -= Time.deltaTime;
        }
    }

    private void changeMaterials(Material[] m)
    {
        if (m != null && targetRenderer != null)
        {
            // The outgoing materials are cached before every replacement, including the revert.
            cacheMaterialArray = targetRenderer.materials;
            targetRenderer.materials = m;
            OutlineController.getInstance().overwriteOutlineMaterial(targetRenderer);
        }
        else
        {
            Manager.logger.error("references missing for replacing materials", this);
        }
    }

    public override SaveData getSaveObject()
    {
        SaveData saveData = base.getSaveObject();
        // Matching is by material name, element by element, through isSameMatArray.
        if (targetRenderer != null && isSameMatArray(targetRenderer.sharedMaterials, materialArray))
        {
            saveData.addData("mats", true);
        }
        else
        {
            saveData.addData("mats", false);
        }

        saveData.addData("mats_tl", timeLeft);
        return saveData;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        base.setLoadedData(loadedData);
        if ((bool)loadedData.getData("mats"))
        {
            changeMaterials(materialArray);
            // mats_tl is read only when the swap is restored; otherwise timeLeft keeps its current
            // value.
            timeLeft = (float)loadedData.getData("mats_tl");
        }
    }

    /// <summary>
    /// The arrays count as equal when their lengths match and each pair shares a name. For example,
    /// [A, B] against [A, B] is true, and [A, B] against [B, A] is false.
    /// </summary>
    private bool isSameMatArray(Material[] m1, Material[] m2)
    {
        if (m1.Length != m2.Length)
        {
            return false;
        }

        for (int i = 0; i < m1.Length; i++)
        {
            if (m1[i].name != m2[i].name)
            {
                return false;
            }
        }
        return true;
    }
}
