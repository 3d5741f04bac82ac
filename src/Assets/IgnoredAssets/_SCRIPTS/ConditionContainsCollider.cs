/*
 * A condition item that tests for a collider within checkRadius of this object on any layer not in
 * ignoreLayers, and inverts the result when trueIfNone is set.
 */
using UnityEngine;
using System;


[System.Serializable]
public class ConditionContainsCollider : ConditionItem {
	public bool trueIfNone = false;
	public LayerMask ignoreLayers;
    public float checkRadius = 1f;
	
	internal override bool check() {
        return trueIfNone ? !Physics.CheckSphere(transform.position, checkRadius, ~((int)ignoreLayers)) : Physics.CheckSphere(transform.position, checkRadius, ~((int)ignoreLayers));
	}

    public void OnDrawGizmosSelected() {
        Gizmos.DrawWireSphere(transform.position, checkRadius);
    }
}
