/*
 * Plays cutscene prefabs loaded from Resources by name, and also watches transitions that callers
 * hand in. playCutscene records the name, audio and callback, puts the game into the CUTSCENE
 * state, and calls loadCutscene. loadCutscene either starts checkCutscene or, if a cutscene is
 * already playing, swaps the new one into that running playback. checkCutscene parents the
 * cutscene under cutsceneRoot, plays it with its audio and waits for it to stop. It then destroys
 * the cutscene, restores the previous state and fires the callback once. Transitions skip loading,
 * parenting and the state change, and are only watched until they stop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CutscenePlayer : MonoBehaviour {

	public Transform cutsceneRoot;
	public Transform cutsceneRootPos43;
	public Transform cutsceneRootPos169;
	
	public GameObject skipImage1;
	public GameObject skipImage2;
	
	private Cutscene playingCutscene;
	private Vector3 cachedPosition;
	private Gamestate cachedGamestate;
	private string currentName = string.Empty;
	private string currentAudio = string.Empty;
	
	private CutsceneCallback currentCallback;
	private float audioDimming;
	
	private void Awake () {
		Manager.cutscenePlayer = this;
	}

	public void playCutscene (string inCutsceneName) {
		playCutscene (inCutsceneName, null);
	}

	public void hideSkipImage () {
		if (skipImage1 != null && skipImage2 != null) {
			skipImage1.SetActive (false);
			skipImage2.SetActive (false);		
		}
	}
	
	public void showSkipImage () {
		if (skipImage1 != null && skipImage2 != null) {
			skipImage1.SetActive (true);
			skipImage2.SetActive (true);		
		}
	}

	public void playCutscene (string inCutsceneName, CutsceneCallback inCallback ) {
		playCutscene (inCutsceneName, string.Empty, inCallback);
	}
	
	public void playCutscene (string inCutsceneName, string inCutsceneAudio, CutsceneCallback inCallback ) {
		
		currentName = inCutsceneName;
		// An audio name left from an earlier call wins over inCutsceneAudio; currentAudio is
		// cleared only by stopPlaying and at the end of checkCutscene.
		currentAudio = currentAudio != string.Empty ? currentAudio : inCutsceneAudio;
		
		if (currentAudio == string.Empty) {
			Manager.logger.warn ("Cutscene Audio missing on: " + currentName, this);
		}
		
		Manager.state = Gamestate.CUTSCENE;
		// Likewise a pending callback is kept and inCallback dropped, so the first caller's
		// callback is the one that fires.
		currentCallback = currentCallback != null ? currentCallback : inCallback;
		
		loadCutscene ();
	}
	
	public void setAudioDimming (float vol) {
		audioDimming = vol;
	}
	
	public float getAudioDimming () {
		return audioDimming;
	}

	// Private
	private void loadCutscene () {
		
		if (currentName != string.Empty) {
			Cutscene cut = null;
			try {
				// If the resource is missing or not a GameObject, Instantiate receives null and
				// throws; the empty catch leaves cut null so the error branch below runs.
				cut = (Instantiate (Resources.Load (currentName) as GameObject, new Vector3(0,0,-10), Quaternion.identity) as GameObject ).GetComponent<Cutscene>();
			} catch {}
			
			if (cut != null) {
				Manager.logger.debug ("Start cutscene...", this);
				if (playingCutscene != null) {
					// No new coroutine here: the running checkCutscene reads playingCutscene every
					// frame, so after the swap it waits for the new cutscene instead.
					switchCutscene ( cut);
				} else {
					playingCutscene = cut;
					StartCoroutine (checkCutscene ());
				}
			} else {
				Manager.logger.error ("Cutscene '" + currentName + "' could not be loaded.", this);
				if (currentCallback != null) {
					// Fires the callback even on a failed load, then clears it so it cannot run
					// twice.
					currentCallback ();
					currentCallback = null;
				}			
			}
		} else {
			Manager.logger.error ("Cutscene missing.", this);
		}
	}
	
	public void playTransition (Cutscene inTransition) {
		playTransition (inTransition, null);
	}
	
	public void playTransition (Cutscene inTransition, CutsceneCallback inCallback) {
		
		currentCallback = inCallback;
		
		if (inTransition != null) {
			playingCutscene = inTransition;
			playingCutscene.Play ();
			// The transition is not parented or destroyed and does not change Manager.state;
			// checkTransition only drops the reference when it stops.
			StartCoroutine ( checkTransition () );			
		} else {
			Manager.logger.error ("Transition missing.", this);
		}		
	}

	public void stopPlaying () {
		if (playingCutscene != null) {
			AudioController.Stop(currentAudio, 1f);
			currentAudio = string.Empty;
			playingCutscene.Stop();
		}
	}
	
	private void switchCutscene (Cutscene newCutscene) {
		playingCutscene.Stop ();
		resetCutscene ();
		playingCutscene = newCutscene;
		setCutscene();
		playingCutscene.Play ();
	}
	
	private void resetCutscene () {
		
		// Reads cutsceneName before the object is destroyed, so unlocking happens whenever a
		// cutscene ends in checkCutscene or is replaced in switchCutscene.
		Manager.diary.unlockCutscene (playingCutscene.cutsceneName);
		
		playingCutscene.transform.position = cachedPosition;
		DestroyImmediate (playingCutscene.gameObject);
		playingCutscene = null;
		
		currentName = string.Empty;
		Resources.UnloadUnusedAssets ();
	}
	
	private void setCutscene () {
		// Caches the instantiated world position, (0,0,-10) from loadCutscene, before reparenting;
		// the cutscene then sits 5 units along cutsceneRoot's local z with no extra rotation or
		// scale.
		cachedPosition = playingCutscene.transform.position;
		playingCutscene.transform.parent = cutsceneRoot;
		playingCutscene.transform.localPosition = Vector3.zero + new Vector3(0,0,5);
		playingCutscene.transform.localRotation = Quaternion.identity;
		playingCutscene.transform.localScale = Vector3.one;
	}

	private IEnumerator checkCutscene () {
		
		setCutscene ();

		yield return null;
		
		playingCutscene.Play ();
		AudioController.Play (currentAudio);
		
		while (playingCutscene.playing) {
			yield return null;
		}
		
		resetCutscene ();
		Manager.state = Manager.previousState;
		currentAudio = string.Empty;
		
		if (currentCallback != null) {	
			currentCallback ();
			currentCallback = null;
		}
	}
	
	private IEnumerator checkTransition () {
		while (playingCutscene.playing) {
			yield return null;
		}
		
		playingCutscene = null;
		
		if (currentCallback != null) {	
			currentCallback ();
			currentCallback = null;
		}
	}

	public void setCutsceneRootPos43() {
		cutsceneRoot.position = cutsceneRootPos43.position;
	}
	public void setCutsceneRootPos169() {
		cutsceneRoot.position = cutsceneRootPos169.position;
	}	
}
