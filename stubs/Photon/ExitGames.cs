// Stand-in for Photon's ExitGames.Client.Photon types (no Photon server here): the scripts only import the namespace.
namespace ExitGames.Client.Photon
{
    internal static class NamespaceMarker { }
}
