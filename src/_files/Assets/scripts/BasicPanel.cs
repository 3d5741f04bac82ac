public class BasicPanel : CtrlPanel
{
    public BasicPanel()
    {
    }
}
