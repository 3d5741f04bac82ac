/// <summary>
/// Finishes once accumulated frame time reaches duration, then resets it so the action can run
/// again.
/// </summary>
public class Wait : CtrlFinite
{
    public float duration;
    private float elapsed = 0f;

    public override void ticked()
    {
        if (elapsed >= duration)
        {
            elapsed = 0f;
            finish();
        }
        else
        {
            elapsed += UnityEngine.Time.deltaTime;
        }
    }
}
