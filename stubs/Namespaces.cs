// Stand-in for the outside libraries that the scripts only import (camera rigs, tweening, coroutines, pooling, layout, maps, video, timeline, web requests): their namespaces, declared empty.
namespace Cinemachine
{
    internal static class NamespaceMarker { }
}

namespace DG.Tweening
{
    internal static class NamespaceMarker { }
}

namespace MEC
{
    internal static class NamespaceMarker { }
}

namespace PathologicalGames
{
    internal static class NamespaceMarker { }
}

namespace UDEV.ProceduralSpaceLayout
{
    internal static class NamespaceMarker { }
}

namespace TallaRel.AdaptiveMap
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Video
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Playables
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Networking
{
    internal static class NamespaceMarker { }
}
