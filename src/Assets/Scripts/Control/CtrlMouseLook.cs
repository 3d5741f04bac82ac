/*
 * Each tick, casts a ray from the main camera through the mouse position, up to 50 units against
 * layerMask. It stores the getObject() result of the hit InteractionObject as
 * perception.focusInteraction. The focus is cleared when the mouse is over the inventory, nothing
 * is hit, or the hit has no enabled InteractionObject. It also refreshes focusInRange, which the
 * focus highlight and interact controllers read.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerPerception))]
public class CtrlMouseLook : CtrlBase {

	private PlayerPerception perception;
	private RaycastHit focusObject;
	public LayerMask layerMask;
	private InteractionObject catchedObject = null;

	public void Start ()
	{
		Manager.playerControllers.Add(this);
		perception = GetComponent<PlayerPerception>();
	}

	public override void ticked ()
	{	
		if(!Manager.inventory.isMouseOverInventory())
		{
			if (Physics.Raycast (Camera.main.ScreenPointToRay(Input.mousePosition), out focusObject, 50, layerMask)) {
				if (focusObject.collider.GetComponent<InteractionObject>() != null 
				    && focusObject.collider.GetComponent<InteractionObject>().isEnabled) {
					catchedObject = focusObject.collider.GetComponent<InteractionObject>().getObject();
						// Both branches refresh the range, since the player may move while the
						// same object stays under the mouse.
						if(perception.focusInteraction != catchedObject)
						{
							perception.focusInteraction = catchedObject;
							setFocusRange();
						}
						else{
							setFocusRange();
						}

				}else{
					removeFocus();
				}
			} else {
				removeFocus();
			}
		}else{
			removeFocus();
		}
	}

	private void setFocusRange ()
	{
		// Example: a distance of 1.5 with a touch range of 2 gives in range. With a null focus,
		// focusInRange keeps its last value.
		if (perception.focusInteraction != null) {
			Vector3 diff = perception.focusInteraction.transform.position - transform.position;
			perception.focusInRange = diff.magnitude < perception.focusInteraction.getTouchRange();
		}
	}

	private void removeFocus ()
	{
		perception.focusInteraction = null;
	}
}
