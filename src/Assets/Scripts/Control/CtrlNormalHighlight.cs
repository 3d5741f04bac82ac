/*
 * Turns membership in the shared highlightNormal list into a visual highlight by moving each
 * listed object, recursively, onto the Highlight layer and back. cacheList remembers each
 * highlighted object with its original layer, so the layer can be restored when the object leaves
 * the list. Removals are collected in removeList and applied after the dictionary loop, because a
 * Dictionary cannot be changed while it is enumerated.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(PlayerPerception))]
public class CtrlNormalHighlight : CtrlBase {

	private PlayerPerception perception;
	private Dictionary<InteractionObject, int> cacheList = new Dictionary<InteractionObject, int>();
	private List<InteractionObject> removeList = new List<InteractionObject>();
	
	public void Start ()
	{
		Manager.playerControllers.Add(this);
		perception = GetComponent<PlayerPerception>();
	}

	public override void ticked ()
	{
		if(perception.highlightNormal.Count > 0) {
			foreach(InteractionObject inter in perception.highlightNormal) {
				if(!cacheList.ContainsKey(inter)) {
					addHighlight(inter);
				}
			}
		}
		if(cacheList.Count > 0) {
			foreach(KeyValuePair<InteractionObject, int> inter in cacheList) {
				if(!perception.highlightNormal.Contains(inter.Key)) {
					killHighlight(inter.Key, inter.Value);
				}
			}
			for(int i = removeList.Count - 1; i >= 0; i--) {
				cacheList.Remove(removeList[i]);
				removeList.RemoveAt(i);
			}
		}
	}

	void killHighlight (InteractionObject obj, int cachedLayer) {
		if(cacheList.ContainsKey(obj)) {
			// A destroyed Unity object compares equal to null, so its layer restore is skipped but
			// its entry is still dropped.
			if(obj != null) {
				HelperFunctions.setLayerRecursively(obj.gameObject, cachedLayer);
			}
			removeList.Add(obj);
		}
	}
	
	void addHighlight (InteractionObject obj) {
		if(!cacheList.ContainsKey(obj)) {
			// Only the root object's layer is cached, and killHighlight later writes that one
			// value to the whole hierarchy.
			cacheList.Add(obj, obj.gameObject.layer);
			HelperFunctions.setLayerRecursively(obj.gameObject, LayerMask.NameToLayer("Highlight"));

		}
	}
}
