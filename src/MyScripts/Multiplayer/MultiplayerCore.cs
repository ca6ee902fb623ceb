namespace MyScripts.Multiplayer
{
    public class MultiplayerCore { }
}
