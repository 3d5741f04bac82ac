using UnityEngine;

[CutsceneEventOverrideName("Set Rendering")]
[AddComponentMenu("Cutscene/Events/Set Rendering")]
public class Event_SetRendering : MonoBehaviour {
	//The renderers that will be enabled or disabled when the event happens.
	public Renderer[] setRenderers;

	public void Show() {
		foreach( Renderer r in setRenderers ) {
			r.enabled = true;

		}
	}
	
	public void Hide() {
		foreach( Renderer r in setRenderers ) {
			r.enabled = false;
		}
	}

	/// <summary>
	/// Not offered as a cutscene event.
	/// </summary>
	[CutsceneEventExclude]
	public void Start() {
		// With no renderers assigned, Show and Hide act on this object's own renderer.
		if( setRenderers.Length == 0 ) setRenderers = new Renderer[]{ gameObject.renderer };
	}
}
