/*
 * When a Player-tagged collider whose layer is not in layerMask enters the trigger, it calls
 * interact on each listed Interaction in order.
 */
using UnityEngine;

public class TriggerPosition : MonoBehaviour {

    public Interaction[] interactions;
    public LayerMask layerMask;


    public void OnTriggerEnter(Collider other)
    {
        
        if ((layerMask.value & (1 << other.gameObject.layer)) == 0 && other.tag == "Player")
        {
            foreach(Interaction interaction in interactions)
                interaction.interact();
        }
    }
}
