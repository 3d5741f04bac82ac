/*
 * Clickable UI element that forwards a click to a linked InteractionObject's interact. It can
 * briefly show a pressed sprite and can supply its own cursor type.
 */
using UnityEngine;

public class InteractionButton : UIElement
{
    public InteractionObject linkedInteraction;
    public bool overrideCursor;
    public string pressedSprite = string.Empty;
    public CursorType cursor = CursorType.NONE;
    private int cachedSprite;
    private bool isDown;

    public void Start()
    {
        this.gameObject.tag = "UIElement";
        // Uses this object's sprite unless an "img" child exists; a missing child throws and is
        // ignored.
        this.image = base.GetComponent<tk2dSprite>();
        try
        {
            this.image = base.transform.FindChild("img").GetComponent<tk2dSprite>();
        }
        catch
        {
        }
    }

    public override void click(Vector3 inHitPoint)
    {
        base.click(inHitPoint);
        if (this.isDown)
        {
            // Restores the sprite that was cached when the press began.
            this.image.spriteId = this.cachedSprite;
            this.isDown = false;
        }
        if (this.linkedInteraction != null)
        {
            this.linkedInteraction.interact();
        }
    }

    /// <summary>
    /// Hovering has no visual effect on this element.
    /// </summary>
    public override void activateHoover()
    {
    }

    public bool hasCursorOverride()
    {
        return this.overrideCursor;
    }

    public CursorType getCursor()
    {
        return this.cursor;
    }

    public override void pressed(Vector3 inHitPoint)
    {
        if (this.pressedSprite != string.Empty)
        {
            // The current sprite is cached so that click or deactivateHoover can restore it. No
            // change happens if pressedSprite is empty.
            this.cachedSprite = this.image.spriteId;
            this.image.spriteId = this.image.GetSpriteIdByName(this.pressedSprite);
            this.isDown = true;
        }
    }

    public override void deactivateHoover()
    {
        if (this.isDown)
        {
            this.image.spriteId = this.cachedSprite;
            this.isDown = false;
        }
    }
}
