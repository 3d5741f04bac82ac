/*
 * Makes the perception controller select the given interaction object when the step starts, then
 * ends the step.
 */
using UnityEngine;
public class SelectInteractionObject : CtrlFinite
{
    public InteractionObject objectToSelect;

    public override void started()
    {
        Manager.perceptionController.forceElementSelection(objectToSelect);
        finish();
    }

    public override void ticked()
    {
    }
}
