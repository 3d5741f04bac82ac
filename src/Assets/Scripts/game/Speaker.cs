using UnityEngine;
using System.Collections.Generic;

public class Speaker : MonoBehaviour {
	
	public tk2dSprite speechBubble;
	public tk2dSprite speechBubbleContent;
	/// <summary>
	/// Components are in the 0..1 range, written as byte values over 255. Alpha is about 0.9.
	/// </summary>
	public Color bubbleBackgroundColor=new Color(255f/255f,250f/255f,230f/255f,230f/255f);
	public Transform headbone;
	
	[HideInInspector]
	public BubbleState state=BubbleState.HIDDEN;

	[HideInInspector]
	public int bubbleId=0;
	[HideInInspector]
	public int displayId=0;
	[HideInInspector]
	public float displayDuration=0;
	[HideInInspector]
	public Bubble bubble=null;
	
	// visual settings
    [HideInInspector]
	public tk2dSprite bubbleSpriteObj;
    [HideInInspector]
	public Bounds fullSizeBoundsCache;
    [HideInInspector]
    public bool displayAnimations = true;
    [HideInInspector]
    public float effectCounter;
    [HideInInspector]
    public BubbleOrientationV bubbleOrientationV;
    [HideInInspector]
    public BubbleOrientationV prefBubbleOrientationV;
    [HideInInspector]
	public int imageLayerCount;
    [HideInInspector]
	public Bounds boundsCacheBubble;
    [HideInInspector]
    public List<tk2dSprite> contentSpriteObjs = new List<tk2dSprite>();
    [HideInInspector]
    public Vector3 maxBubbleOffset = Vector3.zero;
    [HideInInspector]
    public Vector3 currentBubbleOffset = Vector3.zero;
    [HideInInspector]
    public Vector3 bubbleOffsetDirectionMultiplier = new Vector3(1, 1, 1);
	public Vector3 headOffset=Vector3.zero;
	
	[HideInInspector]
	public Bleeding bleeding = new Bleeding();
	[HideInInspector]
	public BubbleOrientationH bubbleOrientationH = BubbleOrientationH.RIGHT;
	[HideInInspector]
	public BubbleOrientationH prefBubbleOrientationH = BubbleOrientationH.RIGHT;
	
	/// <summary>
	/// Only changed through setDisplaying, never by say or mute.
	/// </summary>
	private bool displayed=false;
	
	private bool _suppressed;
	public bool isSuppressed () { return _suppressed; }
	public void setSuppressed ( bool inValue ) {_suppressed=inValue;}
	
	public void Start() {
		// The speaker registers itself here, and nothing shown removes it again.
		Manager.speechBubbleController.speakers.Add(this);
	}
	
	public int say (Bubble inBubble, float inDuration)  { 
		if (inBubble!=null && inBubble.bubbleSprite!=string.Empty && inBubble.contentSprite.Length>0) {
			// contentSprite is compared by array reference, so the same names in a new array count
			// as a new bubble.
			if (bubble.bubbleSprite != inBubble.bubbleSprite || bubble.contentSprite != inBubble.contentSprite) {
				bubble = inBubble;
				displayDuration = inDuration;
				// Only a new bubble advances the id. Repeating the same bubble only refreshes the
				// duration, so ids held by callers stay valid.
				bubbleId++;
			} else {
				displayDuration = inDuration;
			}
			return bubbleId;
		} else {
			Manager.logger.error("trying to say invalid speech bubble content",this);
			// Invalid content leaves the current bubble and its id unchanged.
			return bubbleId;
		}
	}
	
	/// <summary>
	/// Stop speaking.
	/// </summary>
	public void mute () {mute(bubbleId);}
		
	/// <summary>
	/// Mute the speaker if parameter matches the bubbles identifier. This function helps to ensure that consequetive calls use fewer resources than mute()
	/// </summary>
	/// <param name="inBubbleId"> The identifier of the bubble that is supposed to be muted </param>
	public void mute ( int inBubbleId ) {
		// A stale id is ignored, so an older caller cannot mute a newer bubble.
		if (bubbleId == inBubbleId)
			displayDuration=0f;
		// else it seems that another bubble than the desired one should be displayed, this is the case if this function
		// is called by a bubble that should not be displayed (info: last checks for inactive speaker objects)
	}
	
	public bool isDisplaying () {return displayed;}
	
	public bool hasBubbleToDisplay (int inID) {
		// A bubble is pending while its id is current and duration is left. Muting sets the
		// duration to 0.
		if (inID == bubbleId && displayDuration > 0f)
			return true;
		else
			return false;
	}
	
	public void setDisplaying (bool inIsDisplaying) { displayed=inIsDisplaying; }
    
    public void enableAnimations(bool inDisplayAnimations) { displayAnimations = inDisplayAnimations; }
	
	public void OnDisable() {
		// Disabling the speaker mutes its current bubble.
		mute();
	}
	
	public void OnDestroy () {
		// The bubble sprite object is destroyed together with the speaker.
		if (bubbleSpriteObj != null)
			Object.Destroy(bubbleSpriteObj.gameObject);
	}
}
