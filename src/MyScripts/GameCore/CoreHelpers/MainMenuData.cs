namespace MyScripts.GameCore.CoreHelpers
{
    public class MainMenuData { }
}
