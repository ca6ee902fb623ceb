namespace MyScripts.GameCore.CoreHelpers
{
    public class MainMenuNewGameHelper { }
}
