namespace MyScripts.Utilities
{
    public class UiHelperMsgWindowData { }
}
