#region Imports

using UnityEngine;

#endregion

/// <summary>
/// Forwards cursor shape and screen position to the MouseDisplay component.
/// </summary>
public class CtrlMouseDisplay : MonoBehaviour
{
    #region Members

    public MouseDisplay mouseDisplayComponent;

    #endregion

    #region Methods

    public void Start()
    {
        // A reference set in the inspector wins. Otherwise the component on the same object is
        // used.
        if (mouseDisplayComponent == null)
            mouseDisplayComponent = GetComponent<MouseDisplay>();
    }

    public void changeCursor(CursorType type)
    {
        mouseDisplayComponent.changeCursor(type);
    }

    /// <summary>
    /// Changes the cursor.
    /// </summary>
    /// <param name="hasInteraction"> True, if the interaction-instance has some interactions.</param>
    /// <param name="canInteract"> Trivial - can a player interact with this?</param>
    /// <param name="isInRange"> True if player is in range, otherwise false.</param>
    /// <param name="givesItem"> True, if this interaction gives an item.</param>
    /// <param name="needsItem"> True, if this interaction needs an item.</param>
    public void changeCursor(bool hasInteraction, bool canInteract, bool isInRange, bool givesItem,
                             bool needsItem)
    {
        // Precedence: no interaction beats everything, then needsItem over givesItem, then plain
        // interaction. Within each group, isInRange picks near or FAR and canInteract picks plain
        // or _NOT. For example, needsItem, out of range and not usable gives ITEMNEEDED_FAR_NOT.
        // The ifs have no braces, so each else pairs with the nearest open if; adding a statement
        // here without braces changes that pairing.
        if (!hasInteraction)
            // no interaction on attached Gamobject -> LOOK
            changeCursor(CursorType.LOOK);
        else if (needsItem)
            // item needed for given interaction
            if (isInRange)
                // "in range"
                if (canInteract)
                    // can be used -> green
                    changeCursor(CursorType.ITEMNEEDED);
                else
                    // cannot be used -> red
                    changeCursor(CursorType.ITEMNEEDED_NOT);
            // "too far"
            else if (canInteract)
                // can be used -> green
                changeCursor(CursorType.ITEMNEEDED_FAR);
            else
                // cannot be used -> red
                changeCursor(CursorType.ITEMNEEDED_FAR_NOT);
        else if (givesItem)
        {
            // no items needed, gives item
            if (isInRange)
                // "in range"
                if (canInteract)
                    // can be used -> green
                    changeCursor(CursorType.GRAB);
                else
                    // cannot be used -> red
                    changeCursor(CursorType.GRAB_NOT);
            // "too far"
            else if (canInteract)
                // can be used -> green
                changeCursor(CursorType.GRAB_FAR);
            else
                // cannot be used -> red
                changeCursor(CursorType.GRAB_FAR_NOT);
        }
        else if (isInRange)
        {
            // simple interaction
            // "in range"
            if (canInteract)
                // can be used -> green
                changeCursor(CursorType.INTERACT);
            else
                // cannot be used -> red
                changeCursor(CursorType.INTERACT_NOT);
        }
        else if (canInteract)
            // can be used -> green
            changeCursor(CursorType.INTERACT_FAR);
        else
            // cannot be used -> red
            changeCursor(CursorType.INTERACT_FAR_NOT);
    }

    /// <summary>
    /// Expects a screen-space position.
    /// </summary>
    public void setPosition(Vector3 inScreenPosition)
    {
        mouseDisplayComponent.setPosition(inScreenPosition);
    }

    #endregion
}
