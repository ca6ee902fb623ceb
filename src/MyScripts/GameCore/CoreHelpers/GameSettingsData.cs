namespace MyScripts.GameCore.CoreHelpers
{
    public class GameSettingsData { }
}
