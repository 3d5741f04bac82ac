/*
 * Resizes two flash and two secondary particle systems together, changing nothing unless all four
 * are assigned.
 */
using UnityEngine;

public class BoltEffect : MonoBehaviour
{
	public ParticleSystem bolt1Flash;
	public ParticleSystem bolt2Flash;
	public ParticleSystem bolt1Brzl;
	public ParticleSystem bolt2Brzl;

	public void setSize(float inSize)
	{
		if(bolt1Flash != null && bolt2Flash != null && bolt1Brzl != null && bolt2Brzl != null)
		{
			bolt1Flash.startSize = inSize;
			bolt2Flash.startSize = inSize;
			// The secondary size scales as inSize * 0.7, so 0.5 gives 0.35 and 0.1 gives 0.07.
			bolt1Brzl.startSize = inSize / 0.5f * 0.35f;
			bolt2Brzl.startSize = inSize / 0.5f * 0.35f;
		}
	}
}
