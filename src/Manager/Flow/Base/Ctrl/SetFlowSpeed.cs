/*
 * Changes a FlowController's speed to targetSpeed, either at once or eased over frames. The step
 * ends once the speed is within 0.001 of the target. The current speed is saved and restored
 * directly.
 */
using UnityEngine;
public class SetFlowSpeed : CtrlFinite
{
    public FlowController flowController;
    public float targetSpeed;
    public bool animate;
    public float acceleration = 1.0f;

    public override void ticked()
    {
        if (flowController != null)
        {
            if (animate)
            {
                // Each frame covers the fraction deltaTime × acceleration of the remaining gap, so
                // the speed approaches the target exponentially. For example, from 0 to 10 at 60
                // fps with acceleration 1, the first frame reaches about 0.167.
                flowController.speed = Mathf.Lerp(flowController.speed, targetSpeed, Time.deltaTime * acceleration);
            }
            else
            {
                flowController.speed = targetSpeed;
            }
            // The snap to the exact target ends the easing, which on its own only approaches the
            // target.
            if (Mathf.Abs(flowController.speed - targetSpeed) < 0.001f)
            {
                flowController.speed = targetSpeed;
                finish();
            }
        }
        else
        {
            Manager.logger.error("flow controller missing!", this);
            finish();
        }
    }

    public override SaveData getSaveObject()
    {
        SaveData saveData = base.getSaveObject();
        if (flowController != null)
        {
            saveData.addData("flowSpeed", flowController.speed);
        }
        else
        {
            Manager.logger.error("flow controller missing!", this);
        }
        return saveData;
    }

    public override void setLoadedData(SaveData loadedData)
    {
        if (loadedData != null)
        {
            base.setLoadedData(loadedData);
            if (flowController != null)
            {
                flowController.speed = (float)loadedData.getData("flowSpeed");
            }
            else
            {
                Manager.logger.error("flow controller missing!", this);
            }
        }
    }

}
