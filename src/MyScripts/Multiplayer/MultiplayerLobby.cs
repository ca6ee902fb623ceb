namespace MyScripts.Multiplayer
{
    public class MultiplayerLobby { }
}
