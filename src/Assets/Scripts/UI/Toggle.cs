/*
 * Checkbox-style menu element. A click only notifies the target by sending functionName with the
 * toggle, and the target decides the new state and calls setToggle to draw it. Start finds the
 * children, marks the toggle initialized and sends "init_" + functionName, then applies the active
 * or inactive colours. Inactive toggles ignore clicks and hover.
 */
using UnityEngine;

public class Toggle : UIElement
{
    private bool toggleState;
    private tk2dSprite toggleSprite;
    /// <summary>
    /// Guards drawing code against running before Start has found the text and sprite.
    /// </summary>
    private bool initialized;

    public void Start()
    {
        if (this.targetObject == null)
        {
            this.targetObject = Manager.menu.gameObject;
        }
        this.gameObject.tag = "UIElement";
        this.spriteCollider = base.GetComponent<tk2dSprite>();
        this.text = base.transform.GetComponentInChildren<tk2dTextMesh>();
        this.toggleSprite = base.transform.FindChild("img").GetComponent<tk2dSprite>();
        this.spriteCollider.color = new Color(1f, 1f, 1f, 0f);
        this.toggleSprite.color = Color.black;
        // Set before the init message so that a setToggle call from the target's init handler
        // already updates the image.
        this.initialized = true;
        this.targetObject.SendMessage("init_" + this.functionName, this);
        // Applies any active state set before Start, which was stored but not drawn at the time.
        this.setElementActive(this.element_active);
    }

    public override void click(Vector3 inHitPoint)
    {
        if (this.element_active)
        {
            base.click(inHitPoint);
            this.executeClick();
        }
    }

    /// <summary>
    /// Sends the message without the active check or click sound that click applies.
    /// </summary>
    public void executeClick()
    {
        this.targetObject.SendMessage(this.functionName, this);
    }

    public void setToggle(bool inToggleState)
    {
        this.toggleState = inToggleState;
        this.updateToggleImage();
    }

    public override void activateHoover()
    {
        if (this.element_active)
        {
            this.text.renderer.material.color = this.hooverColor;
            this.text.Commit();
            this.toggleSprite.color = this.hooverColor;
        }
    }

    public override void deactivateHoover()
    {
        if (this.element_active)
        {
            this.text.renderer.material.color = this.normalColor;
            this.text.Commit();
            this.toggleSprite.color = this.normalColor;
        }
    }

    public override void setElementActive(bool inActive)
    {
        this.element_active = inActive;
        if (this.initialized)
        {
            if (inActive)
            {
                this.text.renderer.material.color = this.normalColor;
                this.text.Commit();
                this.toggleSprite.color = this.normalColor;
            }
            else
            {
                this.text.renderer.material.color = this.inactiveColor;
                this.text.Commit();
                this.toggleSprite.color = this.inactiveColor;
            }
        }
    }

    private void updateToggleImage()
    {
        // Before Start, the state is stored but not drawn, and Start does not redraw it later.
        if (this.initialized)
        {
            if (this.toggleState)
            {
                this.toggleSprite.spriteId = this.toggleSprite.GetSpriteIdByName("option_checked");
            }
            else
            {
                this.toggleSprite.spriteId = this.toggleSprite.GetSpriteIdByName("option_unchecked");
            }
        }
    }
}
