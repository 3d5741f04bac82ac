/*
 * Scrolls a material's texture offset along one axis by animationSpeed per call. At the wrap it
 * picks a new stripe from a Roulette set up with seamlessStripes as pocket sizes.
 */
using UnityEngine;

public class TextureAnimator : MonoBehaviour {
	public Direction seamlessDirection;
	public float[] seamlessStripes;
	public Material seamlessMaterial;
	
	Roulette stripeRoulette;
	float currentOffset;
	float currentStripe;
	
	// Use this for initialization
	public void Start () {
		stripeRoulette=new Roulette(seamlessStripes.Length);
		for (int i=0;i<seamlessStripes.Length;i++) {
			stripeRoulette.set_pocket_size(i,seamlessStripes[i]);	
		}
	}
	
	public void animate (float animationSpeed) {
		if (currentOffset + animationSpeed>=1) {
			currentOffset = 0;
			// The spin result is scaled by one over the stripe count; with 4 stripes, a result of
			// 2 gives offset 0.5.
			currentStripe = ((1f/seamlessStripes.Length)*stripeRoulette.spin());
		} else currentOffset+=animationSpeed;
		if (seamlessDirection == Direction.VERTICAL) {
			seamlessMaterial.mainTextureOffset=new Vector2(currentOffset,currentStripe);
		} else {
			seamlessMaterial.mainTextureOffset=new Vector2(currentStripe,currentOffset);
		}
	}
}
