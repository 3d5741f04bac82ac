/*
 * While the perception's hotspot flag is set, places one instance of the hotspotHighlight prefab
 * at each object in highlightSpot. Pooled instances are reused by index, and new ones are created
 * only when the list outgrows the pool. Surplus instances are hidden. When the flag clears, every
 * instance is hidden once, guarded by the deactivated flag.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(PlayerPerception))]
public class CtrlHotspotHighlight : CtrlBase {

	private PlayerPerception perception;
	/// <summary>
	/// Instances are never destroyed, so the pool grows to the largest highlightSpot count seen.
	/// </summary>
	private List<Transform> pool = new List<Transform>();
	private bool deactivated = true;

	public void Start ()
	{
		Manager.playerControllers.Add(this);
		perception = GetComponent<PlayerPerception>();
	}

	public override void ticked ()
	{
		if(perception.hotspot) {
			deactivated = false;
			for(int i = 0; i < perception.highlightSpot.Count; i++) {
				if (i >= pool.Count) {
					addToPool(perception.highlightSpot[i].transform.position);
				} else {
					updatePooled(i, perception.highlightSpot[i].transform.position);
				}
			}			
			// Example: a pool of 5 with 3 spots leaves entries 3 and 4 hidden.
			for(int i = perception.highlightSpot.Count; i < pool.Count; i++) {
				deactivatePooled(i);
			}
			
		} else if (!deactivated)
		{
			deactivatePooled();
			deactivated = true;
		}
	}

	void addToPool (Vector3 position) {
		pool.Add((Instantiate(perception.hotspotHighlight, position, Quaternion.identity) as GameObject).transform);
	}

	void updatePooled (int i, Vector3 position) {
		pool[i].position = position;
		activatePooled(i);
	}

	void activatePooled (int i) {
		pool[i].gameObject.SetActive(true);
	}

	void deactivatePooled (int i) {
		pool[i].gameObject.SetActive(false);
	}

	void deactivatePooled () {
		for(int i = 0; i < pool.Count; i++) {
			deactivatePooled(i);
		}
	}
}
