/*
 * Image-only button that sends functionName, without a parameter, to its target, the menu by
 * default. It swaps to optional hover and pressed sprites whose ids are resolved in Start. An id
 * of -1 means that sprite is not used.
 */
using UnityEngine;

public class SimpleButton : UIElement
{
    public string hoverSprite = string.Empty;
    public string pressedSprite = string.Empty;
    private int pressedSpriteId = -1;
    private int hoverSpriteId = -1;
    private int normalSpriteId = -1;

    public void Start()
    {
        if (this.targetObject == null)
        {
            this.targetObject = Manager.menu.gameObject;
        }
        this.gameObject.tag = "UIElement";
        this.spriteCollider = base.GetComponent<tk2dSprite>();
        try
        {
            this.image = base.transform.FindChild("img").GetComponent<tk2dSprite>();
            this.normalSpriteId = this.image.spriteId;
            if (this.pressedSprite != string.Empty)
            {
                this.pressedSpriteId = this.image.GetSpriteIdByName(this.pressedSprite);
            }
            if (this.hoverSprite != string.Empty)
            {
                this.hoverSpriteId = this.image.GetSpriteIdByName(this.hoverSprite);
            }
        }
        catch
        {
        }
    }

    public override void click(Vector3 inHitPoint)
    {
        base.click(inHitPoint);
        this.targetObject.SendMessage(this.functionName);
        if (this.pressedSpriteId > -1)
        {
            // After a click, the image returns to the hover sprite if there is one, else to the
            // normal sprite.
            this.image.spriteId = ((this.hoverSpriteId <= -1) ? this.normalSpriteId : this.hoverSpriteId);
        }
    }

    public override void activateHoover()
    {
        if (this.hoverSpriteId > -1)
        {
            this.image.spriteId = this.hoverSpriteId;
        }
    }

    public override void deactivateHoover()
    {
        // The normal sprite is also restored when only a pressed sprite exists, so a press does
        // not stick after the pointer leaves.
        if (this.hoverSpriteId > -1 || this.pressedSpriteId > -1)
        {
            this.image.spriteId = this.normalSpriteId;
        }
    }

    public override void pressed(Vector3 inHitPoint)
    {
        if (this.pressedSpriteId > -1)
        {
            this.image.spriteId = this.pressedSpriteId;
        }
    }
}
