/*
 * Highlights one game object with a floating tk2d token sprite, faded by HighlightTokenController,
 * and a mesh outline from OutlineController. The constructor clones the token template under
 * either the object or an override transform. setHighlight maps each HighlightType to a token fade
 * in or out and an outline start or stop.
 */
using UnityEngine;


public class GameHighlighter : IHighlighter {
	private HighlightType type = HighlightType.NONE;
	private tk2dSprite token = null;
	private GameObject gO = null;
	private OutlineController outlineController = null;
	
	private HighlightTokenController tokenController = null;
	
	public GameHighlighter(GameObject inGO) {
		init(inGO, inGO.transform);
		
	}
	
	public GameHighlighter(GameObject inGO, Transform overrideTransform) {
		if(overrideTransform != null) {
			init(inGO, overrideTransform);
		}
		else {
			init(inGO, inGO.transform);
		}
	}
	
	private void init(GameObject inGO, Transform tokenTransform) {
		if(inGO != null) {			
			tokenController = HighlightTokenController.getInstance();
			token = GameObject.Instantiate(tokenController.sprite, tokenTransform.position, Quaternion.identity) as tk2dSprite;
			token.transform.parent = tokenTransform;
			// Without an override transform, the token sits 0.3 units above the object's origin;
			// with an override it sits exactly at the override's position.
			token.transform.position = tokenTransform.position + (Equals(inGO.transform, tokenTransform) ? (Vector3.up * 0.3f) : Vector3.zero);
			
			outlineController = OutlineController.getInstance();
			gO = inGO;
		}
	}
	
	public void setHighlight(HighlightType inType) {
		type = inType;
		
		switch(type) {
		case HighlightType.NONE:
			tokenController.fadeOut(token);
			outlineController.stopOutline(gO);
			break;
			
		case HighlightType.NORMAL: 
			// NORMAL and HOTSPOTED show the token only when hotspots are enabled in settings.
			// SELECTED always shows it, and SELECTEDOUTOFRANGE keeps the outline but hides the
			// token.
			if(Manager.settings.hotspotsEnabled) {
				tokenController.fadeIn(token);
			}
			else {
				tokenController.fadeOut(token);
			}
			outlineController.stopOutline(gO);
			break;
			
		case HighlightType.SELECTED:
			tokenController.fadeIn(token);
			outlineController.startOutline(gO);
			break;
			
		case HighlightType.SELECTEDOUTOFRANGE:
			tokenController.fadeOut(token);
			outlineController.startOutline(gO);
			break;
			
		case HighlightType.HOTSPOTED:
			if(Manager.settings.hotspotsEnabled) {
				tokenController.fadeIn(token);
			}
			else {
				tokenController.fadeOut(token);
			}
			
			outlineController.stopOutline(gO);
			break;
			
		}
	}
	
	public HighlightType getHighlight() {
		return type;
	}
}
