/*
 * Holds the GUI camera's view state and the cutscenes for moving between game, panel and book
 * views. Awake registers the camera with Manager and records its starting orthographic size,
 * rotation and position, which reset puts back. changeState only records the new state and
 * callback and starts no transition itself.
 */
using UnityEngine;

public class GUICamera : MonoBehaviour {
	public enum GUICamState {
		Gameview,
		Panelview,
		Menuview
	}
	public GUICamState previousState = GUICamState.Menuview;
	public GUICamState state = GUICamState.Menuview;
	
	public CutsceneCallback stateChangeCallback;
	
	public Cutscene transitionBookToGame;
	public Cutscene transitionGameToBook;
	
	public Cutscene transitionGameToPanel;
	public Cutscene transitionPanelToGame;
	
	public Cutscene transitionBookToPanel;
	public Cutscene transitionPanelToBook;
	
	public Cutscene activeTransition;
	
	private Vector3 pos = Vector3.zero;
	private Quaternion rot = Quaternion.identity;
	private float size = 1;
	
	
	public Transform transitionGameTarget;
	public Transform transitionGameTargetPos_169;
	public Transform transitionGameTargetPos_43;
	
	
	public void Awake() {
		Manager.guiCamera = this;
		size = camera.orthographicSize;
		rot = transform.rotation;
		pos = transform.position;
	}
	
	public void changeState(GUICamState newState) {
		changeState(newState, null);
	}
	
	/// <summary>
	/// If the requested state is already current, the callback runs at once instead of being
	/// stored. A different state replaces any stored callback and updates state.
	/// </summary>
	public void changeState(GUICamState newState, CutsceneCallback changeCallback) {
		if(newState != state) {
			stateChangeCallback = changeCallback;
			state = newState;
		}
		else if(changeCallback != null) {
			changeCallback();	
		}
	}
	
	public void setTransitionGameTarget169() {
		transitionGameTarget.position = transitionGameTargetPos_169.position;
	}
	
	public void setTransitionGameTarget43() {
		transitionGameTarget.position = transitionGameTargetPos_43.position;
	}
	
	
	public void reset() {
		camera.orthographicSize = size;
		transform.rotation = rot;
		transform.position = pos;
	}
	
	public bool isTransitioning() {
		return activeTransition != null;
	}
}
