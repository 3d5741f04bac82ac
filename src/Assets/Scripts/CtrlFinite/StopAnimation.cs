/*
 * Stops an optional Animation as soon as it starts and finishes in the same call, so ticked() has
 * nothing to do. Saving records whether the animation is playing, and loading stops it again when
 * it was saved as stopped.
 */
using UnityEngine;

public class StopAnimation : CtrlFinite {
	public Animation animationComponent;

	public override void started() {
		if (animationComponent != null)
			animationComponent.Stop();
		finish();
	}

	public override void ticked() {
		
	}

	public override SaveData getSaveObject()
    {
        SaveData saveData = base.getSaveObject();
		if(animationComponent != null){
			if(animationComponent.isPlaying){
				saveData.addData("animation_isplaying", true);
			}else{
				saveData.addData("animation_isplaying", false);
			}
		}
        return saveData;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        base.setLoadedData(loadedData);
        if (animationComponent != null && !(bool)loadedData.getData("animation_isplaying"))
        {
			animationComponent.Stop();
        }
    }
}
