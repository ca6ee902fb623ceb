// Stand-in for Unity's rendering types (UnityEngine): meshes, renderers, materials, shaders, textures, sprites, cameras and gizmos hold values; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Vector3[] m_Normals = new Vector3[0];
        private int[] m_Triangles = new int[0];

        public Bounds bounds { get; set; }

        public Vector3[] vertices
        {
            get => (Vector3[])m_Vertices.Clone();
            set => m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0];
        }

        public Vector3[] normals
        {
            get => (Vector3[])m_Normals.Clone();
            // Any length is kept here, while Unity rejects a normals array whose length differs
            // from the vertex count and logs an error.
            set => m_Normals = value != null ? (Vector3[])value.Clone() : new Vector3[0];
        }

        public int[] triangles
        {
            get => (int[])m_Triangles.Clone();
            set
            {
                int[] t = value ?? new int[0];
                if (t.Length % 3 != 0 || t.Any(i => i < 0 || i >= m_Vertices.Length))
                {
                    Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                    return;
                }
                m_Triangles = (int[])t.Clone();
                RecalculateBounds();
            }
        }

        // Each vertex gets the sum of the (area-weighted) normals of the triangles that use it, normalized.
        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
                Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                n[a] += face;
                n[b] += face;
                n[c] += face;
            }
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = n[i].normalized;
            }
            m_Normals = n;
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (Vector3 v in m_Vertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Triangles = new int[0];
            RecalculateBounds();
        }

        /// <summary>
        /// This is empty, so index and vertex order never change here, whereas Unity's Optimize
        /// reorders the mesh's vertices and triangles for rendering.
        /// </summary>
        public void Optimize() { }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];
        [NonSerialized] private bool m_OwnMaterials;

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        // As in Unity, reading material(s) gives this renderer its own copies on first use.
        public Material material
        {
            get
            {
                OwnMaterials();
                return m_Materials[0];
            }
            set
            {
                sharedMaterial = value;
                m_OwnMaterials = true;
            }
        }

        public Bounds bounds
        {
            get
            {
                Mesh m = BoundsMesh;
                // Unity's renderer bounds enclose the mesh box after the object's rotation. Here
                // the box is only moved and scaled, never rotated, so a turned object keeps the
                // same extent as an unturned one.
                return m != null ? Collider.WorldBounds(transform, m.bounds.center, m.bounds.size) : new Bounds(transform.position, Vector3.zero);
            }
        }

        internal virtual Mesh BoundsMesh
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                return filter != null ? filter.sharedMesh : null;
            }
        }

        private void OwnMaterials()
        {
            if (m_OwnMaterials && m_Materials.Length > 0) return;
            if (m_Materials.Length == 0) m_Materials = new Material[1];
            for (int i = 0; i < m_Materials.Length; i++)
            {
                Material source = m_Materials[i];
                m_Materials[i] = source != null ? new Material(source) { name = source.name + " (Instance)" } : new Material((Shader)null);
            }
            m_OwnMaterials = true;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        internal override Mesh BoundsMesh => sharedMesh;
    }

    public class Material : Object
    {
        [NonSerialized] private Dictionary<int, object> m_Values;
        [NonSerialized] private HashSet<string> m_Keywords;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Values = new Dictionary<int, object>(source.Values);
            m_Keywords = new HashSet<string>(source.Keywords);
        }

        private Dictionary<int, object> Values => m_Values ??= new Dictionary<int, object>();
        private HashSet<string> Keywords => m_Keywords ??= new HashSet<string>();

        public Shader shader { get; set; }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Texture mainTexture
        {
            get => GetTexture("_MainTex");
            set => SetTexture("_MainTex", value);
        }

        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public void SetColor(int nameID, Color value) => Values[nameID] = value;
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        public Color GetColor(int nameID) => Values.TryGetValue(nameID, out object v) && v is Color c ? c : default;
        public void SetFloat(int nameID, float value) => Values[nameID] = value;
        public void SetInt(int nameID, int value) => SetFloat(nameID, value);

        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
        public void SetTexture(int nameID, Texture value) => Values[nameID] = value;
        public Texture GetTexture(string name) => GetTexture(Shader.PropertyToID(name));
        public Texture GetTexture(int nameID) => Values.TryGetValue(nameID, out object v) ? v as Texture : null;
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

        private Shader() { }

        public static int PropertyToID(string name)
        {
            if (!s_Ids.TryGetValue(name, out int id))
            {
                id = s_Ids.Count + 1;
                s_Ids[name] = id;
            }
            return id;
        }
    }

    public class Texture : Object
    {
        protected Texture() { }

        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Only the size is stored, while Unity's constructor also allocates pixel storage for the
        /// texture.
        /// </summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        private Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        // pivot is given relative to the rect (0..1); the sprite keeps it in pixels, as Unity reports it.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit
            };
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;

        /// <summary>
        /// These are taken from the whole screen. Unity uses the camera's own pixel rect, which
        /// matches this only when the camera's viewport covers the screen.
        /// </summary>
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        // Camera space: x right, y up, z along the camera's forward; the view spans -1..1 over the
        // screen at distance z (half height tan(fov/2) * z, or orthographicSize when orthographic).
        private float HalfHeightAt(float z) => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfH = HalfHeightAt(position.z);
            var local = new Vector3((position.x * 2f - 1f) * halfH * aspect, (position.y * 2f - 1f) * halfH, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
            => ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = HalfHeightAt(local.z);
            if (Mathf.Abs(halfH) < 1e-6f) return new Vector3(pixelWidth * 0.5f, pixelHeight * 0.5f, local.z);
            float vx = local.x / (halfH * aspect) * 0.5f + 0.5f;
            float vy = local.y / halfH * 0.5f + 0.5f;
            return new Vector3(vx * pixelWidth, vy * pixelHeight, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
    }

    public static class Gizmos
    {
        /// <summary>
        /// Both are empty and draw nothing, where Unity draws the sphere in the Scene view when
        /// called from a gizmo callback.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
