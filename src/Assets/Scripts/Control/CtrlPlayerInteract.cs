/*
 * When Fire1 is released with an object in focus, triggers that object's interaction if it is in
 * touch range. Out of range, if the object has an interaction, it logs the attempt, plays the
 * configured error sound and hooks one of two sequences, chosen by which side of the player the
 * object lies on.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerPerception))]
public class CtrlPlayerInteract : CtrlBase {
	
	public CtrlFinite errorRangeSequenceRight;
	public CtrlFinite errorRangeSequenceLeft;

	public string errorRange = "Jim_cannotreach";
	
	private PlayerPerception perception;
	
	public void Start () 
	{
		Manager.playerControllers.Add(this);
		perception = GetComponent<PlayerPerception>();
	}
	
	public override void ticked () 
	{
		if(perception.focusInteraction != null 
		   && Input.GetButtonUp("Fire1")) 
		{
			if(perception.focusInRange) {
				perception.focusInteraction.interact();
			} else { 
				if(perception.focusInteraction.hasInteraction()) {
					Manager.logger.info("[*]Interaction [*]Range Error, [*]Item used: " + Manager.player.getItemIDAtHand() + "[*]at Interaction: " + perception.focusInteraction.name + "[*]",this);
					AudioController.Play(errorRange);
					// An object left of the player (smaller x) gets the left sequence; an equal x
					// falls to the right one.
					if (perception.focusInteraction.transform.position.x < Manager.player.transform.position.x) {
						Manager.hookTriggerController(errorRangeSequenceLeft);
					}else {
						Manager.hookTriggerController(errorRangeSequenceRight);
					}
				}
			}
			
		
		}
	}
}
