/*
 * Fades registered token sprites in or out by stepping their alpha by fadeSpeed per second in
 * ticked, and drops each sprite once its alpha reaches 0 or 1. fadeIn and fadeOut move a sprite
 * between the lists, so it is never in both. A game reset empties both lists and leaves sprites at
 * their current alpha.
 */
using UnityEngine;
using System.Collections.Generic;

public class HighlightTokenController : CtrlBase {
	public tk2dSprite sprite;
	
	public float fadeSpeed = 1;
	
	private List<tk2dSprite> fadeOutTokkens = new List<tk2dSprite>();
	private List<tk2dSprite> fadeInTokkens = new List<tk2dSprite>();
	
	private static HighlightTokenController myInstance = null;
	public static HighlightTokenController getInstance()  {
		return myInstance;
	}
	
	public void Awake() {
		myInstance = this;
	}
	
	public void Start() {
		Manager.playerControllers.Add(this);
		Manager.eResetGame -= resetAll;
		Manager.eResetGame += resetAll;
	}
	
	public tk2dSprite getSpriteTemplate() {
		return sprite;
	}
	
	public void fadeIn(tk2dSprite inSprite) {
		if(!fadeInTokkens.Contains(inSprite)) {
			fadeOutTokkens.Remove(inSprite);
			fadeInTokkens.Add(inSprite);
		}
	}
	
	public void fadeOut(tk2dSprite inSprite) {
		if(!fadeOutTokkens.Contains(inSprite)) {
			fadeOutTokkens.Add(inSprite);
			fadeInTokkens.Remove(inSprite);
		}
	}
	
	public override void ticked() {
		// The loop runs backwards so RemoveAt is safe. A sprite leaves the list on the tick after
		// its alpha reaches 0; with fadeSpeed 1, a fade from full takes about one second.
		for(int i=fadeOutTokkens.Count-1; i>=0; i--) {
			Color tempCol = fadeOutTokkens[i].color;
			if(tempCol.a > 0) {
				fadeOutTokkens[i].color = new Color(tempCol.r, tempCol.g, tempCol.b, tempCol.a - fadeSpeed * Time.deltaTime);
			}
			else {
				fadeOutTokkens.RemoveAt(i);
			}
		}
		
		for(int i=fadeInTokkens.Count-1; i>=0; i--) {
			Color tempCol = fadeInTokkens[i].color;
			if(tempCol.a < 1) {
				fadeInTokkens[i].color = new Color(tempCol.r, tempCol.g, tempCol.b, tempCol.a + fadeSpeed * Time.deltaTime);
			}
			else {
				fadeInTokkens.RemoveAt(i);
			}
		}
	}
	
	private void resetAll() {
		fadeOutTokkens = new List<tk2dSprite>();
		fadeInTokkens = new List<tk2dSprite>();
	}
}
