/*
 * Each tick, reports rubberDuckID to the rubber duck system, logging an error if none is set, then
 * finishes.
 */
using UnityEngine;

public class HitRubberDuck : CtrlFinite, ISavableObject
{
	public RubberDuckSystem rubberDuckSystem;
	
	public int rubberDuckID;
	
	public override void ticked ()
	{
		if(rubberDuckSystem != null)
		{
			rubberDuckSystem.hitRubberDuck(rubberDuckID);
		}
		else
		{
			Manager.logger.error("Rubberducksystem missing", this);
		}
		
		finish();
	}
}
