namespace MyScripts.GameCore.CoreHelpers
{
    public class AudioData { }
}
