/*
 * Base for menu and inventory UI elements. Subclasses name a target GameObject and a functionName,
 * and often a param, to which they send messages. Shared colours and label sizing constants live
 * here. Hover, press, drag and activation methods are empty defaults that subclasses override.
 * Screen-position helpers give the cursor anchor through the GUI camera, and click plays the click
 * sound and raises eClicked.
 */
using UnityEngine;

public class UIElement : MonoBehaviour, ISelectable
{
    public GameObject targetObject;
    public bool isDraggable;
    public bool hoverOnItemDrop;
    public Transform overrideHotspotTransform;
    protected tk2dSprite spriteCollider;
    protected tk2dSprite image;
    protected tk2dTextMesh text;
    protected tk2dTextMesh displayText;
    protected Color hooverColor = new Color(0.41568628f, 0.3882353f, 0.32156864f, 1f);
    protected Color normalColor = Color.black;
    protected Color inactiveColor = new Color(0.21176471f, 0.23921569f, 0.2509804f, 0.3f);
    protected Color invisibleColor = new Color(0f, 0f, 0f, 0f);
    public string functionName = string.Empty;
    public string param = string.Empty;
    protected bool element_active = true;
    public string clickSound = "menu_01";
    protected string textCache = string.Empty;
    /// <summary>
    /// Used with buttonColliderWithBorder and buttonColliderHeight when a Button sizes its collider
    /// from its label.
    /// </summary>
    protected float fontWidthFactor = 220f;
    protected float buttonColliderWithBorder = 8f;
    protected float buttonColliderHeight = 35f;

    /// <summary>
    /// Starts with an empty handler, so click can raise it without any subscribers.
    /// </summary>
    public event UIElement.ClickedHandler eClicked = delegate (UIElement a)
    {
    };

    public virtual Vector3 getScreenPosition()
    {
        // Vector3.zero is returned for elements that are hidden or have no enabled collider.
        if (this.gameObject.activeInHierarchy && this.gameObject.collider != null && this.gameObject.collider.enabled)
        {
            if (this.overrideHotspotTransform != null)
            {
                return Manager.guiCamera.camera.WorldToScreenPoint(this.overrideHotspotTransform.position);
            }
            return this.getCursorDisplayPosition();
        }
        else
        {
            return Vector3.zero;
        }
    }

    public virtual Vector3 getCursorDisplayPosition()
    {
        if (this.displayText != null)
        {
            // The anchor is 0.05 units past the right edge of the display text if it exists, else
            // of the label, else of the element's own position.
            return Manager.guiCamera.camera.WorldToScreenPoint(this.displayText.renderer.bounds.center + this.displayText.transform.right * (this.displayText.renderer.bounds.extents.x + 0.05f));
        }
        if (this.text != null)
        {
            return Manager.guiCamera.camera.WorldToScreenPoint(this.text.renderer.bounds.center + this.text.transform.right * (this.text.renderer.bounds.extents.x + 0.05f));
        }
        return Manager.guiCamera.camera.WorldToScreenPoint(base.transform.position + base.transform.right * 0.05f);
    }

    public float getHeight()
    {
        if (this.collider != null)
        {
            return this.collider.bounds.size.y;
        }
        return 0f;
    }

    public virtual void click(Vector3 inHitPoint)
    {
        if (this.clickSound != string.Empty)
        {
            AudioController.Play(this.clickSound);
        }
        // Raised after the sound and before any subclass work that follows its base.click call.
        this.eClicked(this);
    }

    public virtual void pressed(Vector3 inHitPoint)
    {
    }

    public virtual void startDrag()
    {
    }

    public virtual void stopDrag()
    {
    }

    public virtual void drag(Vector3 dragTargetPosition)
    {
    }

    public virtual void activateHoover()
    {
    }

    public virtual void deactivateHoover()
    {
    }

    public virtual void setElementActive(bool inActive)
    {
    }

    public void setText(string inText)
    {
        if (this.text != null)
        {
            this.text.text = inText;
            this.text.Commit();
        }
        else
        {
            // Text set before the mesh is known is kept in textCache; Button applies it in Awake.
            this.textCache = inText;
        }
    }

    public delegate void ClickedHandler(UIElement e);
}
