/*
 * UI button that acts on a Crane when clicked. In SwitchTarget mode it sets the crane's target
 * node to newTargetNode, or logs an error if none is set. In Lower mode it marks the lowering
 * lever as pulled. Each click also starts a 0.2 second press animation while the down flag is
 * clear.
 */
using UnityEngine;
using System.Collections;

public class CraneControlButton : UIElement {
	public enum CraneJob { Lower,SwitchTarget };
	
	public CraneJob job = CraneJob.SwitchTarget;
	public Crane crane;
	public CraneNode newTargetNode;
	
	public string pressedSprite=string.Empty;
	
	private bool down=false;
	private int cachedSprite;
	
	#region overridden methods
	public override Vector3 getCursorDisplayPosition() {
		if (overrideHotspotTransform != null)
			return Manager.guiCamera.camera.WorldToScreenPoint(overrideHotspotTransform.position);
		return Manager.guiCamera.camera.WorldToScreenPoint(transform.position);
	}
	#endregion
	
	// Use this for initialization
	public void Start () {
		gameObject.tag="UIElement";
		image=GetComponent<tk2dSprite>();
		// With no child named img, FindChild gives null and GetComponent throws; the catch keeps
		// the sprite found on this object.
		try {
			image=transform.FindChild("img").GetComponent<tk2dSprite>();
		} catch {};
	}
	
	#region overridden methods
	public override void click(Vector3 inHitPoint) {
		base.click (inHitPoint);
		switch (job) {
		case CraneJob.SwitchTarget:
			if (newTargetNode!=null) {
				crane.targetNode=newTargetNode;
			} else {
				Manager.logger.error("trying to send crane to non existing target node",this);
			}
			break;
		case CraneJob.Lower:
			crane.loweringLeverPulled=true;
			break;
		}
		if (!down)
			StartCoroutine("buttonAnimation");
	}
	#endregion
	
	public IEnumerator buttonAnimation() {
		if (pressedSprite!=string.Empty) {
			 cachedSprite=image.spriteId;
        	 image.spriteId=image.GetSpriteIdByName(pressedSprite);
			down=true;
		}
        yield return new WaitForSeconds(0.2f);
		// Restores the cached sprite only if it was swapped, so an empty pressedSprite leaves the
		// image untouched.
		if (down) {
			image.spriteId=cachedSprite;
			down=false;
		}
	}
}
