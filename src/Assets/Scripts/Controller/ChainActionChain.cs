/// <summary>
/// Chains an action chian to another one.
/// </summary>
public class ChainActionChain : CtrlFinite
{
	/// <summary>
	/// The action chain to chain to the hookTo action chain.
	/// </summary>
	public	CtrlFinite	actionChainToHook;

	/// <summary>
	/// The action chain to chain to.
	/// </summary>
	public	CtrlFinite	actionChainToHookTo;

	/// <summary>
	/// If true the actionChainToHookTo will be finished instantly if it is still ticking
	/// </summary>
	public	bool		forceInstant								= false;

	/// <summary>
	/// In case actionChainToHookTo is stopped triggered the target instantly if enabled.
	/// </summary>
	public	bool		hookInstantWhenStopped						= true;	// by default we want the hook to happen in any case
	
	/// <summary>
	/// Unhooks after the action chain has been hooket once.
	/// </summary>
	public	bool		hookOnce									= true;	// if we are dealing with scene progress we need to hook this only once


	public override void started()
	{
		// With either reference unset, nothing is hooked, but the controller still finishes.
		if(this.actionChainToHook != null && this.actionChainToHookTo != null)
		{
			// if action chain is still ticking we need to hook it up and let the event happen instant if desired
			if(this.actionChainToHookTo.isTicking)
			{
				// The hook is subscribed before isTicking is cleared, so it is in place whenever
				// finished is raised.
				this.actionChainToHookTo.finished	+= this.doTheHook;
				
				if(this.forceInstant)
				{
					this.actionChainToHookTo.isTicking	= false;
				}
			}else if(this.hookInstantWhenStopped){
				// When the target is not ticking and this flag is off, nothing is hooked at all.
				doTheHook(this.actionChainToHookTo);
			}
		}
		// This controller ends at once; the hook lives on only through the finished subscription.
		finish();
	}
	
	public override void ticked() {}
	
	private void doTheHook(CtrlFinite inCtrl)
	{
		if(this.hookOnce)
		{
			// Removing a handler that was never added does nothing, so this is harmless when
			// called directly from started().
			inCtrl.finished	-= this.doTheHook;
		}
		
		// trigger the action chain hook
		Manager.hookTriggerController(this.actionChainToHook);
	}
}
