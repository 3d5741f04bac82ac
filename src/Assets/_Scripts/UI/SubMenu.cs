/*
 * Exposes its inspector list of child UI elements, by reference, as selectables.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubMenu : MonoBehaviour {
	
	public List<UIElement> childUIElements = new List<UIElement>();
	
	public List<UIElement> getSelectablesElements()
	    {
		return childUIElements;
	}
}
