using UnityEngine;
using System.Collections;

[AddComponentMenu("Cutscene/Events/Sprite Fade")]
[CutsceneEventOverrideName("Sprite Fade")]
public class Event_SpriteFade : MonoBehaviour {
	//The sprite to fade to / from alpha
	public tk2dBaseSprite sprite;
	
	//Amount of alpha changed per second during the fade
	public float fadeSpeed = 1;
	
	//Called by the cutscene system. Fades in the sprite.
	public void FadeIn() {
		// Stops the opposite fade first so the two coroutines never pull alpha in both directions;
		// the string names let StopCoroutine find them.
		if( sprite != null ) { StopCoroutine("fadeOutRoutine"); StartCoroutine("fadeInRoutine"); }
	}
	
	//Called by the cutscene system. Fades out the sprite.
	public void FadeOut() {
		if( sprite != null ) { StopCoroutine("fadeInRoutine"); StartCoroutine("fadeOutRoutine"); }
	}
	
	//Coroutine to fade in the sprite
	public IEnumerator fadeInRoutine() {
		while( sprite.color.a < 1 ) {
			// With fadeSpeed 1 at 60 fps, about 0.017 alpha is added per frame, so a full fade
			// takes one second.
			sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a + fadeSpeed * Time.deltaTime );
			yield return null;
		}
	}
	
	//Coroutine to fade out the sprite.
	public IEnumerator fadeOutRoutine() {
		while( sprite.color.a > 0 ) {
			sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a - fadeSpeed * Time.deltaTime );
			yield return null;
		}
	}
}
