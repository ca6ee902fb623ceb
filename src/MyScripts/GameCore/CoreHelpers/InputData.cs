namespace MyScripts.GameCore.CoreHelpers
{
    public class InputData { }
}
