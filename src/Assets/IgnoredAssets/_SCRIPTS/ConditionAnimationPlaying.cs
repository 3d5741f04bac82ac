/*
 * A condition item that passes while the Animation component is playing the clip, looked up by the
 * clip's name.
 */
using UnityEngine;

[System.Serializable]
public class ConditionAnimationPlaying : ConditionItem {
	public AnimationClip clip;
    public Animation animationComponent;
	
	internal override bool check() {
		if (animationComponent.IsPlaying(clip.name))
			return true;
		return false;
	}
}
