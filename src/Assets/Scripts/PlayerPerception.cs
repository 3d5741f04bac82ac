/*
 * Holds the perception state shared by the player controllers. This covers the focused interaction
 * object and whether it is in touch range, and the lists of objects to highlight normally or with
 * hotspot markers. It also holds the focus timer and speech bubble id, plus references to the
 * speaker, head look controller and hotspot prefab. Its only work is replacing both highlight
 * lists with empty ones when the game resets.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerPerception : MonoBehaviour {
	
	private List<InteractionObject> _highlightNormal = new List<InteractionObject>();
	private List<InteractionObject> _highlightSpot = new List<InteractionObject>();
	private InteractionObject _focusInteraction = null;
	private bool _focusInRange = false;
	private bool _hotspot = false;
	public bool dirty = false;
	public float focusTime = 0.0f;
	public Speaker speaker;
	public HeadLookController headLookController;
	public GameObject hotspotHighlight;

	/// <summary>
	/// -1 means no bubble id is stored.
	/// </summary>
	public int cachedSpeechbubbleId = -1;
	/// <summary>
	/// Seconds the focus must be held before the look-at bubble is requested.
	/// </summary>
	public float bubbleDelay = 0.25f;
	
	public List<InteractionObject> highlightNormal {
		set { 
			_highlightNormal = value; 
		} get { 
			return _highlightNormal; 
		}
	}
	public List<InteractionObject> highlightSpot {
		set { 
			_highlightSpot = value; 
		} get { 
			return _highlightSpot; 
		}
	}
	public InteractionObject focusInteraction {
		set { 
			_focusInteraction = value; 
		} get { 
			return _focusInteraction; 
		}
	}
	public bool focusInRange {
		set { 
			_focusInRange = value; 
		} get { 
			return _focusInRange; 
		}
	}
	public bool hotspot {
		set { 
			_hotspot = value; 
		} get { 
			return _hotspot; 
		}
	}
	
	public void Start () {
		Manager.eResetGame += reset;
	}

	/// <summary>
	/// Replaces the lists rather than clearing them. Highlighted objects then vanish from
	/// highlightNormal, so CtrlNormalHighlight restores their layers on its next tick.
	/// </summary>
	public void reset () {
		highlightNormal = new List<InteractionObject>();
		highlightSpot = new List<InteractionObject>();
	}

}
