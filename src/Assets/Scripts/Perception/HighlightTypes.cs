/*
 * Highlight levels, interfaces to get and set one, and a way to reach an object's highlighter.
 */
using UnityEngine;

public enum HighlightType { NONE, NORMAL, HOTSPOTED, SELECTED, SELECTEDOUTOFRANGE }

public interface IHighlighter {
	HighlightType getHighlight();
	void setHighlight(HighlightType type);
}

public interface IHighlightable {
	IHighlighter getHighlighter();
}
