/*
 * UI button that, when clicked, hooks linkedActionChain into the Manager's menu trigger handling.
 * It swaps between normal, hover and pressed sprites, whose ids are looked up once in Start.
 */
using UnityEngine;

public class ActionChainButton : UIElement {

	public CtrlFinite linkedActionChain;
	public string hoverSprite=string.Empty;
	public string pressedSprite=string.Empty;
	
	private int pressedSpriteId=-1;
	private int hoverSpriteId=-1;
	private int normalSpriteId=-1;
	
	// Use this for initialization
	public void Start () {
		gameObject.tag="UIElement";
		image=GetComponent<tk2dSprite>();
		try {
			image=transform.FindChild("img").GetComponent<tk2dSprite>();
		} catch {};
		if (image!=null) {
			normalSpriteId=image.spriteId;
			if (pressedSprite!=string.Empty) pressedSpriteId=image.GetSpriteIdByName(pressedSprite);
			if (hoverSprite!=string.Empty) hoverSpriteId=image.GetSpriteIdByName(hoverSprite);
		}
	}
	
	#region overridden methods
	public override void click(Vector3 inHitPoint) {
		base.click (inHitPoint);
		Manager.hookMenuTriggerController(linkedActionChain);
		
		// -1 marks a sprite that was not configured. The pointer is still over the button after a
		// click, so the pressed look gives way to hover if set, otherwise to normal.
		if (pressedSpriteId>-1) {
			image.spriteId = hoverSpriteId>-1 ? hoverSpriteId : normalSpriteId;
		}
	}
	
	public override void activateHoover () {
		if (hoverSpriteId>-1) {
			image.spriteId=hoverSpriteId;
		}
	}
	
	public override void deactivateHoover () {
		if (hoverSpriteId>-1) {
			image.spriteId=normalSpriteId;
		}
	}
	
	public override void pressed(Vector3 inHitPoint) {
		if (pressedSpriteId>-1) {
			image.spriteId=pressedSpriteId;
		}
	}
	#endregion
}
