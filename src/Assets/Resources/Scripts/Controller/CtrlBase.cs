/*
 * Base for tick-driven controllers. Some external caller invokes tick(). The first tick after
 * enabling runs started(), every tick runs ticked(), and setting isTicking to false runs stopped()
 * and re-arms the first-tick flag.
 */
using UnityEngine;
using System;

public class CtrlBase : MonoBehaviour{
	[System.NonSerialized]
	internal bool _isTicking = true;
	internal bool _firstTick = true;
	
	public  bool isTicking {
		get {
			return _isTicking;
		}
		set{
			if(_isTicking != value){
				if(!value){
					this.stopped();
					this._firstTick = true;
				}
				_isTicking = value;
			}
		}
	}
	
	public bool tick(){
		if(isTicking){
			if(this._firstTick){
				this._firstTick = false;
				this.started();
			}
			this.ticked();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Runs stopped() if currently ticking, then re-enables, so the next tick calls started()
	/// again.
	/// </summary>
	public void startFresh(){
		isTicking = false;
		isTicking = true;
	}

	/// <summary>
	/// Stops without calling stopped() and without re-arming the first tick, so a later re-enable
	/// skips started().
	/// </summary>
	public void ninjaStop(){
		this._isTicking = false;
	}
	
	public virtual void ticked(){	}
	
	public virtual void started(){	}
	
	public virtual void stopped(){	}
	
	public virtual void OnDestroy(){
		delete ();
	}

	public virtual void delete(){ }

	public void OnDrawGizmos(){
		if (this._isTicking) {
						Gizmos.DrawIcon (this.transform.position + new Vector3 (0, 0.2f, -0.1f), "running.png");
				}
	}
}
