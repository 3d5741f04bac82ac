/*
 * A clickable UI slot for one keyhole. With an item in hand, it offers that item to CtrlSafe and,
 * if accepted, drops it and removes it from the inventory. Empty-handed, it asks the controller to
 * take out the top key. Hovering shows an item or interact cursor.
 */
using UnityEngine;

public class SafeButton : UIElement
{
	public CtrlSafe safeController;
	public SafeKeyhole representedKeyhole;

	public void Start()
	{
		base.gameObject.tag = "UIElement";

		// Uses the object's own sprite unless a child named img supplies one; a failed lookup is
		// swallowed.
		image = base.GetComponent<tk2dSprite> ();
		
		try
		{
			image = base.transform.FindChild("img").GetComponent<tk2dSprite> ();
		}
		catch{}
	}

	public override void click (Vector3 inHitPoint)
	{
		if (representedKeyhole != null && safeController != null)
		{
			if (Manager.player.isHasItemAtHand())
			{
				if (safeController.keyholeClicked(representedKeyhole, Manager.player.getItemAtIndex(Manager.player.getItemIDAtHand())))
				{
					int keyID = Manager.player.getItemIDAtHand();
					
					Manager.player.dropItemAtHand();
					Manager.uiController.stopDragging();
					
					Manager.player.removeItem(Manager.player.getItemAtIndex(keyID));
				}
			}
			else
			{
				safeController.keyholeClicked(representedKeyhole);
			}
		}
	}
	
	public override void activateHoover ()
	{
		if (Manager.player.isHasItemAtHand())
		{
			Manager.uiController.mouseDisplayController.changeCursor(CursorType.ITEMNEEDED);
		}
		else
		{
			Manager.uiController.mouseDisplayController.changeCursor(CursorType.INTERACT);
		}
	}
	
	public override void deactivateHoover ()
	{
		Manager.uiController.mouseDisplayController.changeCursor(CursorType.NORMAL);
	}
}
