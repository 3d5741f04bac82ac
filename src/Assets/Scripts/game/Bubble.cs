/*
 * Bubble holds a speech bubble's background sprite name, its content sprite names and its cycling
 * values. hasContent needs a non-empty background and at least one content entry. Bleeding records
 * four side flags and reports whether any is set.
 */
using UnityEngine;

[System.Serializable]
public class Bubble  {
	public string bubbleSprite=string.Empty;
	public string[] contentSprite;
	public float cycleSpeed;
    [HideInInspector]
    public float cycleTimer;
    [HideInInspector]
	public int cycleId;
    [HideInInspector]
	public int imageLayerCount = 1;
	
	public Bubble() {
		
	}
		
	public Bubble(string inBubbleSprite, string inContentSprite) {
		bubbleSprite=inBubbleSprite;
		contentSprite=new string[1];
		contentSprite[0]=inContentSprite;
	}
	
	public Bubble(string inBubbleSprite, string[] inContentSprite, float inSpeed) {
		bubbleSprite=inBubbleSprite;
		contentSprite=inContentSprite;
		cycleSpeed=inSpeed;
	}
	
	public bool hasContent() {
		return (bubbleSprite!=string.Empty && contentSprite.Length>0);
	}
}

public class Bleeding {
	public bool top;
	public bool right;
	public bool bottom;
	public bool left;
	
	public bool isBleeding() {
		if (top || right || bottom || left) {
			return true;
		}
		return false;
	}
}
