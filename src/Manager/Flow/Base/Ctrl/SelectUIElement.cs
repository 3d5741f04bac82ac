/*
 * Makes the UI selector select one element when the step starts and ends the step at once.
 */
using UnityEngine;
public class SelectUIElement : CtrlFinite
{
    public UIElement elementToSelect;
    public GameObject searchElementInChildren;

    public override void started()
    {

        // When a search root is set, the first UIElement found on it or its children replaces the
        // assigned element.
        if (searchElementInChildren != null)
        {
            elementToSelect = searchElementInChildren.GetComponentInChildren<UIElement>();
        }

        Manager.uiController.getSelector().doElementSelection(elementToSelect);
        finish();
    }

    public override void ticked()
    {
    }

}
