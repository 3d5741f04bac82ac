/*
 * Menu button that sends a message named functionName, with param when it is not empty, to a
 * target object, by default the menu, when clicked. Awake looks up optional "text", "img" and
 * "display" children, then sizes an invisible collider sprite to fit the label. Hover and press
 * feedback swap the image to named sprites when those exist, and otherwise tint it.
 */
using UnityEngine;

public class Button : UIElement
{
    /// <summary>
    /// Sprite ids of -1 mean no such sprite was configured or found.
    /// </summary>
    public bool autoScaleCollider = true;
    public string hoverSprite = string.Empty;
    public string pressedSprite = string.Empty;
    private int pressedSpriteId = -1;
    private int hoverSpriteId = -1;
    private int normalSpriteId = -1;

    public void Awake()
    {
        this.gameObject.tag = "UIElement";
        this.spriteCollider = base.GetComponent<tk2dSprite>();
        // Each child lookup is optional. FindChild returns null for a missing child, and the
        // resulting exception is swallowed, so the matching field stays unset.
        try
        {
            this.text = base.transform.FindChild("text").GetComponent<tk2dTextMesh>();
        }
        catch
        {
        }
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
        try
        {
            this.displayText = base.transform.FindChild("display").GetComponent<tk2dTextMesh>();
        }
        catch
        {
        }
        this.spriteCollider.color = new Color(1f, 1f, 1f, 0f);
        if (this.autoScaleCollider && this.text != null)
        {
            // Width = character count * font largestWidth * 220 + 2 * 8 border. For 5 characters
            // and a largestWidth of 0.01 that gives 5 * 0.01 * 220 + 16 = 27, with a height of 35.
            // The width uses the text present at Awake, before textCache is applied below.
            this.spriteCollider.scale = new Vector3((float)this.text.text.Length * (float)this.text.font.largestWidth * this.fontWidthFactor + 2f * this.buttonColliderWithBorder, this.buttonColliderHeight, 1f);
            if (this.text.anchor == TextAnchor.UpperLeft)
            {
                BoxCollider component = this.spriteCollider.GetComponent<BoxCollider>();
                if (component != null)
                {
                    // For upper-left anchored text, the box center shifts right and down by half
                    // its size, so the box extends from the text's top-left corner instead of
                    // being centered on it.
                    component.center += new Vector3(this.spriteCollider.collider.bounds.extents.x, -this.spriteCollider.collider.bounds.extents.y, 0f);
                }
            }
            if (this.textCache != string.Empty)
            {
                // Applies text that setText cached because it ran before the text mesh was found.
                this.text.text = this.textCache;
                this.text.Commit();
            }
        }
    }

    public void Start()
    {
        if (this.targetObject == null)
        {
            this.targetObject = Manager.menu.gameObject;
        }
    }

    public override void click(Vector3 inHitPoint)
    {
        base.click(inHitPoint);
        if (this.param == string.Empty)
        {
            this.targetObject.SendMessage(this.functionName);
        }
        else
        {
            this.targetObject.SendMessage(this.functionName, this.param);
        }
        // After a press, the image returns to the hover sprite, since the pointer is still over
        // the button, or to the normal sprite if no hover sprite exists.
        if (this.pressedSpriteId > -1)
        {
            this.image.spriteId = ((this.hoverSpriteId <= -1) ? this.normalSpriteId : this.hoverSpriteId);
        }
        Manager.logger.info("[*]Button [*]Player clicked Button", this);
    }

    public override void activateHoover()
    {
        if (this.text != null)
        {
            this.text.renderer.material.color = this.hooverColor;
            this.text.Commit();
        }
        if (this.displayText != null)
        {
            this.displayText.renderer.material.color = this.hooverColor;
            this.displayText.Commit();
        }
        if (this.image != null)
        {
            if (this.hoverSpriteId > -1)
            {
                this.image.spriteId = this.hoverSpriteId;
            }
            else
            {
                // Without a hover sprite, hover is shown by tinting the image instead.
                this.image.color = this.hooverColor;
            }
        }
    }

    public override void deactivateHoover()
    {
        if (this.text != null)
        {
            this.text.renderer.material.color = this.normalColor;
            this.text.Commit();
        }
        if (this.displayText != null)
        {
            this.displayText.renderer.material.color = this.normalColor;
            this.displayText.Commit();
        }
        if (this.image != null)
        {
            if (this.hoverSpriteId > -1)
            {
                this.image.spriteId = this.normalSpriteId;
            }
            else
            {
                this.image.color = this.normalColor;
            }
        }
    }

    /// <summary>
    /// Shows the pressed sprite until click or deactivateHoover restores it.
    /// </summary>
    public override void pressed(Vector3 inHitPoint)
    {
        if (this.pressedSpriteId > -1)
        {
            this.image.spriteId = this.pressedSpriteId;
        }
    }
}
