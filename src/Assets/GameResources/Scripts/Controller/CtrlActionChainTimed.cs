/*
 * Every few seconds, chosen at random between waittimeMin and waittimeMax, it hooks actionChain
 * into the Manager. It repeats or ticks only once, depending on repeat.
 */
using UnityEngine;
using System;

public class CtrlActionChainTimed : CtrlBase {
	public CtrlFinite actionChain;
	public bool enabledAtStart = true;
	public float waittimeMin = 5.0f;
	public float waittimeMax = 7.0f;
	private float countdownTimer;
	public bool repeat = true;
	public bool unhookChainWhenStopped = false;

	
	// Use this for initialization
	public void Awake(){
		this.isTicking = this.enabledAtStart;
	}

	public void Start(){
		Manager.playerControllers.Add(this);
		// The first delay is drawn here; later delays are drawn in ticked after each firing.
		countdownTimer = UnityEngine.Random.Range(waittimeMin, waittimeMax);
	}
	
	public override void ticked(){
		countdownTimer -= Time.deltaTime;
		if(countdownTimer <= 0){
			Manager.hookTriggerController(actionChain);
			if(this.repeat)
				countdownTimer = UnityEngine.Random.Range(waittimeMin, waittimeMax);
			else
				this.isTicking = false;
		}
	}
	
	public override void stopped(){
		if(this.unhookChainWhenStopped){
			Manager.unhookFiniteController(actionChain);
		}
		// Zeroing the timer makes the chain fire on the very next tick after restarting, instead
		// of waiting out a fresh random delay.
		countdownTimer = 0;
	}

}
