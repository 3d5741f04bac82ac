using UnityEngine;
using System.Collections;

[CutsceneEventOverrideName("Text Fade")]
[AddComponentMenu("Cutscene/Events/Text Fade")]
public class Event_TextFade : MonoBehaviour {
	//The text to fade to / from alpha
	public tk2dTextMesh text;
	
	//Amount of alpha changed per second during the fade
	public float fadeSpeed = 1;
	
	//Called by the cutscene system. Fades in the text.
	public void FadeIn() {
		// Stops the opposite fade first so the two loops never push alpha in both directions at
		// once.
		if( text != null ) { StopCoroutine("fadeOutRoutine"); StartCoroutine("fadeInRoutine"); }
	}
	
	//Called by the cutscene system. Fades out the text.
	public void FadeOut() {
		if( text != null ) { StopCoroutine("fadeInRoutine"); StartCoroutine("fadeOutRoutine"); }
	}
	
	//Coroutine to fade in the text
	public IEnumerator fadeInRoutine() {
		// This fade reads and writes alpha on the renderer's material rather than on a text color.
		while( text.renderer.material.color.a < 1 ) {
			// With fadeSpeed 0.5, a fade from alpha 0 to 1 takes about two seconds.
			text.renderer.material.color = new Color( text.renderer.material.color.r, text.renderer.material.color.g, text.renderer.material.color.b, text.renderer.material.color.a + fadeSpeed * Time.deltaTime );
			text.Commit();
			yield return null;
		}
	}
	
	//Coroutine to fade out the text.
	public IEnumerator fadeOutRoutine() {
		while( text.renderer.material.color.a > 0 ) {
			text.renderer.material.color = new Color( text.renderer.material.color.r, text.renderer.material.color.g, text.renderer.material.color.b, text.renderer.material.color.a - fadeSpeed * Time.deltaTime );
			text.Commit();
			yield return null;
		}
	}
}
