// Stand-in for Photon Chat (no chat server here): the scripts only import the namespace.
namespace Photon.Chat
{
    internal static class NamespaceMarker { }
}
