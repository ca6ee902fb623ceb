namespace MyScripts.Multiplayer
{
    public class MultiplayerMatch { }
}
