/*
 * Abstract base for world objects the player can look at and interact with. Subclasses supply the
 * behaviour through the abstract members, while this class holds the shared parts: a serialized
 * guid, the enabled flag, lookedAt and interacted events, a lazily built highlighter and
 * screen-position helpers. Disabling or destroying the object unregisters it from the perception
 * controller and drops the highlighter, so the next getHighlighter call builds a fresh one. Saving
 * stores only the enabled flag, and subclasses extend it by calling the base methods.
 */
using System;
using UnityEngine;

public abstract class InteractionObject : MonoBehaviour, ISavableObject, IHighlightable, ISelectable
{
    public delegate void EventHandler();

    [SerializeField, HideInInspector]
    private string _guidintern = string.Empty;
    public bool isEnabled = true;
    public string lookAtSound = string.Empty;
    public GameObject overrideHighlightedObject;
    public Transform overrideHighlightTransform;
    /// <summary>
    /// A world-space shift of 0.2 units down, applied before projecting to the screen.
    /// </summary>
    private Vector3 _screenPosOffset = new Vector3(0f, -0.2f, 0f);
    /// <summary>
    /// Both events start with an empty handler, so fireLookAt and fireInteracted do not throw when
    /// nothing has subscribed.
    /// </summary>
    public event EventHandler lookedAt = delegate
    {
    };
    public event EventHandler interacted = delegate
    {
    };

    private IHighlighter highlighter;

    public abstract void interact();

    public abstract void lookAt();

    public abstract bool canInteract();

    public abstract Bubble getLookAtFarBubble();

    public abstract Bubble getLookAtBubble();

    public abstract float getTouchRange();

    public abstract bool givesItem();

    public abstract bool needsItem();

    public abstract bool hasInteraction();

    public abstract void setEnabled(bool targetEnabled);

    public abstract bool hasFixedLookMouseCursor();

    public abstract CursorType getFixedMouseCursorType();

    public abstract CursorType getFixedMouseCursorTypeFar();

    public abstract void setFixedMouseCursorType(CursorType inCursorType, CursorType inCursorTypeFar);

    public abstract InteractionObject getObject();

    public abstract Collider getRangeCollider();

    public string guid
    {
        get
        {
            return this._guidintern;
        }
        set
        {
            this._guidintern = value;
        }
    }

    public void fireLookAt()
    {
        this.lookedAt();
    }

    public void fireInteracted()
    {
        this.interacted();
    }

    public void OnDrawGizmosSelected()
    {
        // Translucent green sphere showing the touch range around the object when it is selected
        // in the editor.
        Gizmos.color = new Color(0.003921569f, 0.78431374f, 0.003921569f, 0.2f);
        Gizmos.DrawSphere(base.transform.position, this.getTouchRange());
    }

    public Vector3 getScreenPosition()
    {
        // The override transform, when set, moves the screen anchor away from this object's own
        // position.
        if (this.overrideHighlightTransform != null)
        {
            return Camera.main.WorldToScreenPoint(this.overrideHighlightTransform.position + this._screenPosOffset);
        }
        return Camera.main.WorldToScreenPoint(base.transform.position + this._screenPosOffset);
    }

    public Vector3 getCursorDisplayPosition()
    {
        return this.getScreenPosition();
    }

    public bool hasHighlighter()
    {
        return this.highlighter != null;
    }

    public virtual IHighlighter getHighlighter()
    {
        if (this.highlighter == null)
        {
            // Objects tagged "Player" get an InGameHighlighter; all others get a GameHighlighter
            // that also receives the override transform. Either one highlights
            // overrideHighlightedObject if it is set, else this object.
            if (base.tag == "Player")
            {
                this.highlighter = new InGameHighlighter((!(this.overrideHighlightedObject == null)) ? this.overrideHighlightedObject : base.gameObject);
            }
            else
            {
                this.highlighter = new GameHighlighter((!(this.overrideHighlightedObject == null)) ? this.overrideHighlightedObject : base.gameObject, this.overrideHighlightTransform);
            }
        }
        return this.highlighter;
    }

    public void OnDestroy()
    {
        Manager.perceptionController.killInteractionObject(this);
        this.highlighter = null;
    }

    public void OnDisable()
    {
        Manager.perceptionController.killInteractionObject(this);
        this.highlighter = null;
    }

    public virtual SaveData getSaveObject()
    {
        SaveData saveData = new SaveData();
        saveData.addData("interactionIsEnabled", this.isEnabled);
        return saveData;
    }

    public virtual void setLoadedData(SaveData loadedData)
    {
        // The cast requires the key "interactionIsEnabled" written by getSaveObject to be present
        // in the loaded data.
        this.isEnabled = (bool)loadedData.getData("interactionIsEnabled");
    }
}
