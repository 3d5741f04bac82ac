/*
 * Starts one action chain when a collider enters this trigger and another when it leaves, both
 * under the same filter.
 */
using UnityEngine;

public class ActionChainTrigger : MonoBehaviour
{
    public CtrlFinite enterActionChain;
    public CtrlFinite exitActionChain;
    public Collider triggerCollider;
    public bool reactOnlyToPlayer;
    public LayerMask layerMask;

    public void OnTriggerEnter(Collider otherCollider)
    {
        // A collider passes if its layer bit is not set in layerMask; layer 8 with a mask of 256
        // is ignored. With reactOnlyToPlayer, only colliders tagged "Player" pass. Otherwise any
        // collider passes when triggerCollider is null, or only triggerCollider when it is set.
        if ((this.layerMask.value & 1 << otherCollider.gameObject.layer) == 0 && ((this.reactOnlyToPlayer && otherCollider.tag == "Player") || (!this.reactOnlyToPlayer && (this.triggerCollider == null || this.triggerCollider == otherCollider))))
        {
            Manager.hookTriggerController(this.enterActionChain);
        }
    }

    public void OnTriggerExit(Collider otherCollider)
    {
        if ((this.layerMask.value & 1 << otherCollider.gameObject.layer) == 0 && ((this.reactOnlyToPlayer && otherCollider.tag == "Player") || (!this.reactOnlyToPlayer && (this.triggerCollider == null || this.triggerCollider == otherCollider))))
        {
            Manager.hookTriggerController(this.exitActionChain);
        }
    }
}
