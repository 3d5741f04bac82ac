/*
 * Unloads the named scene as soon as it starts, with the preloader shown, logs any exception, and
 * finishes in the same call.
 */
using UnityEngine;


public class UnLoadScene : CtrlFinite
{
    public string sceneName = string.Empty;

    public override void started()
    {
        Preloader.getInstance().showPreloader();
        try
        {
            Manager.sceneLoader.unloadLevel(sceneName);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Scene" + sceneName + " could not be unloaded: " + e);
        }
        Preloader.getInstance().hidePreloader();
        finish(); 
    }

    public override void ticked()
    {

    }
}
