// Stand-in for the Unity engine (UnityEngine): renderers and what they draw with — Renderer, Material, Shader,
// Texture, Mesh, MeshFilter, Light, RenderSettings. Nothing is drawn; each keeps what it is told, and a renderer learns
// whether a camera sees it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        // Whether a camera saw it at the end of the last frame; a change sends OnBecameVisible or OnBecameInvisible.
        public bool isVisible { get; private set; }

        internal static void UpdateVisibility()
        {
            Camera[] cameras = Camera.allCameras;
            foreach (GameObject go in Engine.SceneObjects())
                foreach (Renderer r in go.components.OfType<Renderer>().ToList())
                {
                    bool seen = r.enabled && go.activeInHierarchy && cameras.Any(c => c.Sees(go));
                    if (seen == r.isVisible) continue;
                    r.isVisible = seen;
                    go.Deliver(seen ? "OnBecameVisible" : "OnBecameInvisible", null);
                }
        }
        // Materials that this renderer made for itself (or was handed through material/materials): not copied again.
        readonly List<Material> ownMaterials = new List<Material>();

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                return Own(0);
            }
            set { sharedMaterial = value; if (value != null) ownMaterials.Add(value); }
        }
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) Own(i);
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; ownMaterials.AddRange(m_Materials.Where(m => m != null)); }
        }

        // The renderer's own instance of slot i: a copy of the shared material (a blank one where there is none).
        Material Own(int i)
        {
            Material m = m_Materials[i];
            if (m != null && ownMaterials.Contains(m)) return m;
            Material copy = m != null ? new Material(m) : new Material((Shader)null);
            copy.name = (m != null ? m.name : "Default-Diffuse") + " (Instance)";
            ownMaterials.Add(copy);
            return m_Materials[i] = copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Shader shader;

        public Material() : this((Shader)null) { }
        public Material(Shader shader)
        {
            this.shader = shader;
            colors["_Color"] = Color.white;
        }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var p in source.colors) colors[p.Key] = p.Value;
            foreach (var p in source.floats) floats[p.Key] = p.Value;
            foreach (var p in source.textures) textures[p.Key] = p.Value;
            foreach (var p in source.offsets) offsets[p.Key] = p.Value;
            foreach (var p in source.scales) scales[p.Key] = p.Value;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        /// <summary>
        /// Answers from the values set on this material (a new one has _Color) rather than from the
        /// shader as Unity does, so a property counts as missing until it is set, and offsets and
        /// scales never count.
        /// </summary>
        public bool HasProperty(string propertyName)
        {
            return colors.ContainsKey(propertyName) || floats.ContainsKey(propertyName) || textures.ContainsKey(propertyName);
        }
        public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : new Color(0f, 0f, 0f, 0f); }
        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float f) ? f : 0f; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return textures.TryGetValue(propertyName, out Texture t) ? t : null; }
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(0f, 0f); }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public Vector2 GetTextureScale(string propertyName) { return scales.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(1f, 1f); }
        public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Always true here; Unity reports whether the shader can run on the current graphics
        /// hardware.
        /// </summary>
        public bool isSupported { get { return true; } }

        /// <summary>
        /// Any non-null name yields a shader, made on the first request and reused afterward; Unity
        /// returns null for a name it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            lock (shaders)
            {
                if (!shaders.TryGetValue(name, out Shader s) || s == null) shaders[name] = s = new Shader { name = name };
                return s;
            }
        }
    }

    public class Texture : Object
    {
        internal int w, h;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D() : this(1, 1) { }
        public Texture2D(int width, int height) { w = width; h = height; }

        public Rect[] PackTextures(Texture2D[] textures, int padding) { return PackTextures(textures, padding, 2048); }

        // Lays the textures out in a row, left to right, scaled down together where the row does not fit in
        // maximumAtlasSize; this texture becomes the atlas (power-of-two sides). Rects are in 0..1 of the atlas.
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            int n = textures == null ? 0 : textures.Length;
            var rects = new Rect[n];
            int max = Math.Max(1, maximumAtlasSize);
            float rowWidth = Math.Max(0, n - 1) * padding, rowHeight = 0f;
            for (int i = 0; i < n; i++)
            {
                rowWidth += textures[i] != null ? textures[i].width : 0;
                rowHeight = Math.Max(rowHeight, textures[i] != null ? textures[i].height : 0);
            }
            float scale = 1f;
            if (rowWidth > max) scale = Math.Min(scale, max / rowWidth);
            if (rowHeight > max) scale = Math.Min(scale, max / rowHeight);
            // Only the atlas size in w and h and the returned rects are produced; no pixels are
            // copied into the atlas, unlike Unity.
            w = Math.Min(max, NextPowerOfTwo((int)Math.Ceiling(rowWidth * scale)));
            h = Math.Min(max, NextPowerOfTwo((int)Math.Ceiling(rowHeight * scale)));
            float x = 0f;
            for (int i = 0; i < n; i++)
            {
                float tw = (textures[i] != null ? textures[i].width : 0) * scale;
                float th = (textures[i] != null ? textures[i].height : 0) * scale;
                rects[i] = new Rect(x / w, 0f, tw / w, th / h);
                x += tw + padding * scale;
            }
            return rects;
        }

        static int NextPowerOfTwo(int v)
        {
            int p = 1;
            while (p < v) p <<= 1;
            return p;
        }
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector2[] m_UV = new Vector2[0];
        Color[] m_Colors = new Color[0];
        int[] m_Triangles = new int[0];

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); } }
        public Vector3[] normals { get { return Copy(m_Normals); } set { m_Normals = Copy(value); } }
        public Vector2[] uv { get { return Copy(m_UV); } set { m_UV = Copy(value); } }
        public Color[] colors { get { return Copy(m_Colors); } set { m_Colors = Copy(value); } }
        public int[] triangles { get { return Copy(m_Triangles); } set { m_Triangles = Copy(value); } }
        public int vertexCount { get { return m_Vertices.Length; } }

        public void Clear()
        {
            m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_UV = new Vector2[0];
            m_Colors = new Color[0]; m_Triangles = new int[0];
        }

        internal Mesh Instance()
        {
            return new Mesh
            {
                name = name + " Instance", m_Vertices = Copy(m_Vertices), m_Normals = Copy(m_Normals),
                m_UV = Copy(m_UV), m_Colors = Copy(m_Colors), m_Triangles = Copy(m_Triangles)
            };
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        bool instanced;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; instanced = false; } }
        // The filter's own copy of the shared mesh, made on first use (an empty mesh where there is none), as in Unity.
        public Mesh mesh
        {
            get
            {
                if (!instanced || m_Mesh == null) { m_Mesh = m_Mesh != null ? m_Mesh.Instance() : new Mesh(); instanced = true; }
                return m_Mesh;
            }
            set { m_Mesh = value; instanced = true; }
        }
    }

    public sealed class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
        public float range = 10f;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
        public static bool fog { get; set; }
    }
}
