// Stand-in for Unity's render pipeline namespaces (UnityEngine.Rendering, UnityEngine.Rendering.Universal; no rendering here): renderer data and features hold values.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Rendering.Universal
{
    public abstract class ScriptableRendererFeature : ScriptableObject
    {
        [SerializeField] private bool m_Active = true;

        public void SetActive(bool active) => m_Active = active;
    }

    public abstract class ScriptableRendererData : ScriptableObject
    {
        [SerializeField] private List<ScriptableRendererFeature> m_RendererFeatures = new List<ScriptableRendererFeature>(10);

        public List<ScriptableRendererFeature> rendererFeatures => m_RendererFeatures;
    }

    public class UniversalRendererData : ScriptableRendererData { }
}
