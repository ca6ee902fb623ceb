namespace MyScripts.GameCore.CoreHelpers
{
    public class MainMenuSupport { }
}
