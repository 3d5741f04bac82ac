/*
 * Keeps a list of shuttable objects, tells all of them to shut down, and reports whether all of
 * them are shut. The in-game variant acts as a lock that stays on from a shutdown request until
 * every listed object reports shut.
 */
using UnityEngine;

public abstract class Shutter {
	
	private System.Collections.Generic.List<IShuttable> _shutables = new System.Collections.Generic.List<IShuttable>();

	public void addShuttable (IShuttable shuttable)
	{
		// Duplicates are ignored, so each object is told to shut down once per call.
		if(!_shutables.Contains(shuttable))
		{
			_shutables.Add(shuttable);
		}
	}
	
	public void removeShuttable (IShuttable shuttable)
	{
		_shutables.Remove(shuttable);
	}
	
	public void shutAllDown ()
	{
		for(int i = 0;i<_shutables.Count;i++)
		{
			_shutables[i].shutDown();
		}

		shutAllDownHook();
	}
	
	/// <summary>
	/// Returns true if all shuttables are shut else false.
	/// </summary>
	/// <returns>
	/// True if all shuttables are shut.
	/// </returns>
	public bool allShut ()
	{
		for(int i = 0;i<_shutables.Count;i++)
		{
			if(!_shutables[i].isShut())
			{
				return false;
			}
		}
		// With no registered objects, this returns true.
		return true;
	}

	protected virtual void shutAllDownHook()
	{
	}
}
public class ShutterIngame : Shutter, ILock {
	private bool shuttingDown;

	protected override void shutAllDownHook(){
		shuttingDown = true;
	}
	
	public bool getLocked ()
	{
		// Once every object is shut, the flag is cleared, so later calls return false until the
		// next shutAllDown.
		if(shuttingDown)
		{
			if(allShut())
			{
				shuttingDown = false;
				return false;
			}
			return true;
		}
		return false;
	}
}
