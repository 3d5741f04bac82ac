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
        catch
        {
            Debug.LogError("Scene" + sceneName + "not found.");
        }
        Preloader.getInstance().hidePreloader();
        finish(); 
    }

    public override void ticked()
    {

    }
}
