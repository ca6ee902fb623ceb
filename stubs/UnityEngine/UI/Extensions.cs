// Stand-in for the UI Extensions library's namespace (UnityEngine.UI.Extensions): the scripts import it and use none of its types.
namespace UnityEngine.UI.Extensions
{
    internal static class NamespaceMarker { }
}
