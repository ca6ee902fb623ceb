namespace MyScripts.GameDesign.Ui
{
    public class UiGamePadHelper { }
}
