namespace MyScripts.GameCore.GamepadWindow
{
    public class GamepadWindowActions { }
}
