/*
 * Each tick, reacts to changes in the focused interaction object that the mouse-look controller
 * stores on the shared PlayerPerception. It compares that focus with its own cached copy. On a
 * change, it tears down the old focus (cursor, head target, highlight, speech bubble) and then
 * sets up the new one. While the focus stays the same, it advances the focus timer, refreshes the
 * cursor and, after the bubble delay, asks the speaker for a look-at bubble. Highlighting is done
 * only by adding to or removing from highlightNormal, which CtrlNormalHighlight turns into layer
 * changes.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerPerception))]
public class CtrlFocusHighlight : CtrlBase {

	/// <summary>
	/// The focus seen on the last tick; a mismatch with perception.focusInteraction is how a focus
	/// change is detected.
	/// </summary>
	private InteractionObject cachedInteraction = null;
	private PlayerPerception perception;

	public void Start ()
	{
		Manager.playerControllers.Add(this);
		perception = GetComponent<PlayerPerception>();
	}

	public override void ticked ()
	{
		// Switching from A to B runs both branches, with A torn down before B is set up; on that
		// tick the timer and bubble step do not run.
		if(cachedInteraction != perception.focusInteraction) {
			if(cachedInteraction != null) {
				killFocusHighlight();
			}
			if(perception.focusInteraction != null) {
				newFocusHighlight();
			}
		} else if(perception.focusInteraction != null) {
			updateFocusHighlight();
		}
	}

	private void updateFocusHighlight () 
	{
		// Seconds spent on the same target; killFocusHighlight resets it to 0.
		perception.focusTime += Time.deltaTime;

		updateMouseCursor();

		// With the default bubbleDelay of 0.25, the bubble is requested once the focus has been
		// held just over a quarter second, and the test stays true on every later tick until the
		// focus changes.
		if(perception.focusTime > perception.bubbleDelay) {
			Bubble bubble = perception.focusInRange
				? perception.focusInteraction.getLookAtBubble()
				: perception.focusInteraction.getLookAtFarBubble();

			if(bubble != null) {
				perception.cachedSpeechbubbleId = perception.speaker.say(bubble, -1);
			}
		}
		// Runs every tick because focusInRange can change while the focus stays on the same
		// object, for example as the player walks closer.
		updateHighlight();
	}

	private void newFocusHighlight () 
	{
		if(perception.headLookController != null) {
			perception.headLookController.targetTransform = perception.focusInteraction.transform;
		}

		perception.focusInteraction.lookAt();
		// Must be set before updateHighlight, which decides from cachedInteraction whether to add
		// or remove.
		cachedInteraction = perception.focusInteraction;
		updateHighlight();

		Manager.logger.info("[*]Look At: " + perception.focusInteraction.name, this);
	}

	private void killFocusHighlight() 
	{
		Manager.uiController.mouseDisplayController.changeCursor(CursorType.NORMAL);

		if(perception.headLookController != null) {
			perception.headLookController.targetTransform = null;
		}

		// Called while cachedInteraction still holds the old focus, so that updateHighlight finds
		// it and removes it from highlightNormal; clearing the cache first would leave it listed.
		updateHighlight();
		perception.focusTime = 0;
		cachedInteraction = null;

		// Mutes only while the speaker is showing something, then puts the stored id back to -1.
		if(perception.speaker.isDisplaying()) {
			perception.speaker.mute(perception.cachedSpeechbubbleId);
			perception.cachedSpeechbubbleId = -1;
		}
	}

	private void updateMouseCursor() 
	{
		// Priority is objects tagged Player, then fixed look cursors, then a cursor chosen from
		// the object's interaction flags and range.
		if(perception.focusInteraction.tag.Equals("Player")) {
			Manager.uiController.mouseDisplayController.changeCursor(CursorType.PUTT_ON);

		}else if(perception.focusInteraction.hasFixedLookMouseCursor()) {
			Manager.uiController.mouseDisplayController.changeCursor(CursorType.LOOK);

		}else{
			Manager.uiController.mouseDisplayController.changeCursor(	perception.focusInteraction.hasInteraction(), 
			                                                          perception.focusInteraction.canInteract(), 
			                                                          perception.focusInRange, 
			                                                          perception.focusInteraction.givesItem(), 
			                                                          perception.focusInteraction.needsItem()
			);
		}
	}

	private void updateHighlight () 
	{
		// Only the cached focus is added or removed here; an out-of-range object or one on the
		// InteractivePlayer layer is never added.
		if (perception.highlightNormal.Contains(cachedInteraction) == true) {
			if (perception.focusInRange == false || perception.focusInteraction == null || perception.focusInteraction != cachedInteraction) {
				perception.highlightNormal.Remove(cachedInteraction);
			}
		} else {
			if (perception.focusInRange == true && perception.focusInteraction != null && perception.focusInteraction.gameObject.layer != LayerMask.NameToLayer("InteractivePlayer")) {
				perception.highlightNormal.Add(perception.focusInteraction);
			} 
		}
	}
}
