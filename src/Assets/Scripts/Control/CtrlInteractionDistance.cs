/*
 * Each tick, finds enabled interaction objects whose position lies within their own touch range of
 * the player, adds them to the shared highlightNormal list and remembers them in cacheList. A
 * second pass takes listed objects out again once they have moved out of range, been deactivated
 * or been disabled. The physics sphere of radius range only preselects candidates, so objects
 * outside it are not considered even if their touch range is larger.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ctrl interaction distance.
/// Highlights all interactions within touch range of the player
/// </summary>
[RequireComponent(typeof(PlayerPerception))]
public class CtrlInteractionDistance : CtrlBase {

	public LayerMask spotLayer;
	public float range = 2.0f;

	private PlayerPerception perception;
	private Transform playerTransform;
	/// <summary>
	/// Objects this controller found in touch range; the removal pass checks only these, not the
	/// whole shared list.
	/// </summary>
	private List<InteractionObject> cacheList = new List<InteractionObject>();

	public void Start ()
	{
		Manager.playerControllers.Add(this);
		perception = GetComponent<PlayerPerception>();
		playerTransform = Manager.player.transform;

		// On game reset the cache is dropped, while PlayerPerception.reset replaces
		// highlightNormal at the same event.
		Manager.eResetGame += reset;
	}

	public override void ticked ()
	{
		foreach(Collider colliders in Physics.OverlapSphere(playerTransform.position, range, spotLayer)) {
			InteractionObject inter = colliders.GetComponent<InteractionObject>();
			if(inter != null) {
				// Distance is measured between transform positions. An object exactly at its touch
				// range is neither added here nor removed by the second pass, which needs a
				// strictly greater distance.
				if  (Vector3.Distance(inter.transform.position, playerTransform.position) < inter.getTouchRange()
				     && inter.isEnabled) {
						if(!perception.highlightNormal.Contains(inter)) {
							perception.highlightNormal.Add(inter);
						}
						if(!cacheList.Contains(inter)) {
							cacheList.Add(inter);
						}
				}
			}
		}

		// Iterates backwards because entries are removed from cacheList inside the loop.
		for(int i = cacheList.Count - 1; i >= 0; i--) {
			InteractionObject inter = cacheList[i];
			if(Vector3.Distance(inter.transform.position, playerTransform.position) > inter.getTouchRange()
			   || !inter.gameObject.activeSelf
			   || !inter.isEnabled) {
				if(perception.highlightNormal.Contains(inter)) {
					perception.highlightNormal.Remove(inter);
					cacheList.Remove(inter);
				}
			}
		}
	}

	public void reset () {
		cacheList = new List<InteractionObject>();
	}
}
