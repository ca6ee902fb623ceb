namespace MyScripts.Multiplayer
{
    public class MultiplayerStats { }
}
