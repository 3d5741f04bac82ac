/// <summary>
/// Adds nothing to CtrlPanel and uses the base panel behaviour unchanged.
/// </summary>
public class BasicPanel : CtrlPanel
{
}
