/*
 * A player controller that, while ticking, sweeps a sphere of radius flameSize along the object's
 * up axis. The sweep starts half a unit out, covers flameDistance and skips ignoreLayers. It sets
 * fire to every Flammable it touches. alwaysBurnActionChain runs each time an object newly enters
 * the flame, while burnActionChain runs only the first time it burns until it is reset. Stopping
 * clears the in-flame flag on every object it touched, so the next activation can trigger them
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

public class CtrlFlamethrower : CtrlBase {
    public float flameSize = 0.5f; // sphere radius
    public float flameDistance = 0.5f;
    public LayerMask ignoreLayers;
    private RaycastHit[] hits;

    private List<Flammable> hitFlammables = new List<Flammable>();

    public void Start() {
        Manager.playerControllers.Add(this);
        // Starts idle; it only sweeps once something turns ticking on.
        isTicking = false;
    }

    public override void ticked() {
        // fire raycast to collide with minions
        hits = Physics.SphereCastAll(transform.position + (transform.up * 0.5f), flameSize, transform.up, flameDistance, ~((int)ignoreLayers));

        foreach (RaycastHit hit in hits) {
            Flammable fbl = hit.collider.GetComponent<Flammable>();

            if (fbl != null) {
                if (!fbl.getStandingInFlame()) {
                    fbl.setStandingInFlame(true);
                    if (fbl.alwaysBurnActionChain != null) {
                        Manager.hookTriggerController(fbl.alwaysBurnActionChain);
                    }
                    // Recorded only when first entering, so each object appears once in the list
                    // for stopped() to clear.
                    hitFlammables.Add(fbl);
                }

                if (!fbl.getFlamming()) {
                    fbl.setFlamming(true);
                    if (fbl.burnActionChain != null) {
                        Manager.hookTriggerController(fbl.burnActionChain);
                    }
                }
            }
        }
    }

    public override void stopped() {
        foreach (Flammable fbl in hitFlammables) {
            fbl.setStandingInFlame(false);
        }
        hitFlammables.Clear();
    }
}
