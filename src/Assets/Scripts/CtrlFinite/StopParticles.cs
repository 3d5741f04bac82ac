/*
 * Stops the particle system on start and finishes immediately.
 */
using UnityEngine;

public class StopParticles : CtrlFinite {
	public ParticleSystem myParticleSystem;

	public override void started() {
		myParticleSystem.Stop();
		finish();
	}

	public override void ticked() {
		
	}
}
