/// <summary>
/// A panel whose stopControlledSystem clears the ticking flag of its linked crane controller, when
/// one is set.
/// </summary>
public class CranePanel : CtrlPanel
{
    public CtrlPlayerCrane craneController;

    

    public CranePanel() :
        base()
    {

    }

    public override void stopControlledSystem()
    {
        if (craneController != null)
        {
            craneController.isTicking = false;
        }
    }

}
