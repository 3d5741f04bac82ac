/*
 * Interacts when a Player-tagged collider whose layer is not in layerMask enters, while enabled.
 */
using UnityEngine;

public class InteractionSpace : Interaction
{

    public LayerMask layerMask;

    public void OnTriggerEnter(Collider other)
    {

        if ((layerMask.value & (1 << other.gameObject.layer)) == 0 && other.tag == "Player" && isEnabled)
        {
            this.interact();
        }
    }

}
