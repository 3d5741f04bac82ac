/*
 * Inventory slot that can be dragged onto the scene. Dragging puts the slot's item in the player's
 * hand, and dropping clears the hand and has the inventory redraw itself. The cursor anchor stays
 * at the slot's stored inventory-local position while the sprite moves with the pointer. An
 * itemIndex of -1 marks an empty slot, and the hover sprite changes only for slots that are not
 * empty.
 */
using UnityEngine;

public class InventoryItem : UIElement
{
    private Vector3 _inventoryLocalPosition = Vector3.zero;
    private bool _isDragging;
    public int itemIndex;
    public tk2dSprite itemImage;

    public void Start()
    {
        if (this.targetObject == null)
        {
            this.targetObject = Manager.inventory.gameObject;
        }
        this.gameObject.tag = "UIElement";
        this.isDraggable = true;
        this.itemImage = base.GetComponent<tk2dSprite>();
        this.itemImage.color = this.normalColor;
        // Slots start hidden and not draggable until isVisible(true) is called.
        this.isVisible(false);
        this.hooverColor = new Color(1f, 1f, 1f, 1f);
    }

    public void setInventoryLocalPosition(Vector3 pos)
    {
        this._inventoryLocalPosition = pos;
    }

    public Vector3 getInventoryLocalPosition()
    {
        return this._inventoryLocalPosition;
    }

    public override Vector3 getScreenPosition()
    {
        // Projects the stored slot position through the parent transform, so the anchor ignores
        // the slot's current dragged position.
        return Manager.guiCamera.camera.WorldToScreenPoint(base.transform.parent.TransformPoint(this._inventoryLocalPosition));
    }

    public override Vector3 getCursorDisplayPosition()
    {
        return Manager.guiCamera.camera.WorldToScreenPoint(base.transform.parent.TransformPoint(this._inventoryLocalPosition));
    }

    public override void startDrag()
    {
        this._isDragging = true;
        // Disabling the collider takes the dragged sprite out of raycasts while it follows the
        // pointer.
        this.collider.enabled = false;
        this.activateHoover();
        Manager.player.setItemIDAtHand(this.itemIndex);
    }

    public override void stopDrag()
    {
        this._isDragging = false;
        this.collider.enabled = true;
        this.deactivateHoover();
        Manager.player.dropItemAtHand();
        // The inventory redraws after the item is released from the hand.
        Manager.inventory.updateInventory();
    }

    public override void drag(Vector3 dragTargetPosition)
    {
        base.transform.position = dragTargetPosition;
    }

    public override void activateHoover()
    {
        if (this.itemIndex != -1)
        {
            this.itemImage.color = this.hooverColor;
            // Sprites are named by prefix plus the item at this index: "h_item_" for highlighted,
            // "item_" for normal.
            this.itemImage.SetSprite("h_item_" + Manager.player.getItemAtIndex(this.itemIndex));
        }
    }

    public override void deactivateHoover()
    {
        // While dragging, the highlighted look is kept; stopDrag clears _isDragging before it
        // calls this method.
        if (this.itemIndex != -1 && !this._isDragging)
        {
            this.itemImage.color = this.normalColor;
            this.itemImage.SetSprite("item_" + Manager.player.getItemAtIndex(this.itemIndex));
        }
    }

    public void isVisible(bool inVisible)
    {
        if (!inVisible)
        {
            // Hidden means fully transparent normal colour. Showing again keeps the current RGB
            // and sets alpha to 1.
            this.itemImage.color = new Color(this.normalColor.r, this.normalColor.g, this.normalColor.b, 0f);
            this.isDraggable = false;
        }
        else
        {
            this.itemImage.color = new Color(this.itemImage.color.r, this.itemImage.color.g, this.itemImage.color.b, 1f);
            this.isDraggable = true;
        }
    }
}
