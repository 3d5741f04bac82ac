/*
 * Drives a light's intensity on each effect tick, either as a smooth sine pulse or as random
 * flicker, within pulseMin and pulseMax.
 */
using UnityEngine;

public class CtrlPulsingLight : CtrlBase {

	public Light _light;
	public bool flicker = false;
	public float pulseMin = 0.5f;
	public float pulseMax = 1.0f;
	public float pulseSpeed = 4.0f;
	
	public void Start () {
		Manager.effectControllers.Add(this);
	}

	public override void ticked () {
		// The sine is mapped from -1..1 to 0..1, so with the defaults the intensity swings between
		// 0.5 and 1.0 with a period of about 1.57 s. Flicker picks a new random value with
		// probability deltaTime * pulseSpeed per tick, about four times a second by default.
		if (!flicker)
			_light.intensity = pulseMin + (Mathf.Sin (Time.time * pulseSpeed) * 0.5f + 0.5f) * (pulseMax - pulseMin);
		else if(Random.Range(0.0f, 1.0f) < Time.deltaTime * pulseSpeed)
			_light.intensity = Random.Range(pulseMin, pulseMax);
	}
}
