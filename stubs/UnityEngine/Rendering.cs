// Stand-in for the engine's rendering types: renderers, materials, textures, sprites, meshes and lights keep
// their values; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material[] shared = { new Material((Shader)null) };
        bool instanced;
        public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set { shared = new[] { value }; instanced = false; } }
        public Material[] sharedMaterials { get => shared; set { shared = value; instanced = false; } }
        /// <summary>As in the engine, the first read gives this renderer its own copies of the materials.</summary>
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set => sharedMaterial = value;
        }
        public Material[] materials { get { Instance(); return shared; } set => sharedMaterials = value; }
        void Instance()
        {
            if (instanced) return;
            instanced = true;
            shared = Array.ConvertAll(shared, m => m == null ? null : new Material(m));
        }
        /// <summary>
        /// Always a one-unit box centred on the transform's position, whereas Unity gives the
        /// world-space box around the rendered mesh.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
        internal override Object CloneAsset()
        {
            var r = (Renderer)base.CloneAsset();
            r.shared = (Material[])shared.Clone();
            r.instanced = false;
            return r;
        }
    }
    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values;
        public Material(Shader shader) { this.shader = shader; values = new Dictionary<string, object>(); }
        public Material(Material source) { shader = source.shader; name = source.name; renderQueue = source.renderQueue; values = new Dictionary<string, object>(source.values); }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        /// <summary>
        /// _Color and _MainTex count as present whatever the shader, whereas in Unity the answer
        /// depends on the properties the shader declares.
        /// </summary>
        public bool HasProperty(string name) => name == "_Color" || name == "_MainTex" || values.ContainsKey(name);
        T Get<T>(string name, T def) => values.TryGetValue(name, out var v) && v is T t ? t : def;
        public void SetColor(string name, Color value) => values[name] = value;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetInt(string name, int value) => values[name] = value;
        public int GetInt(string name) => Get(name, 0);
        public void SetTexture(string name, Texture value) => values[name] = value;
        /// <summary>
        /// The texture is kept under a separate "#"-prefixed key, so reading it back by property
        /// name finds nothing, unlike Unity, where the ID and the name refer to the same property.
        /// </summary>
        public void SetTexture(int nameID, Texture value) => SetTexture("#" + nameID, value);
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        internal override Object CloneAsset() => new Material(this);
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// mipChain is ignored and no mipmaps are made, unlike Unity, where true builds a mip
        /// chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height; format = textureFormat;
            pixels = new Color[width * height];
        }
        public TextureFormat format { get; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        /// <summary>
        /// Does nothing here; in Unity, Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
        internal override Object CloneAsset() { var t = (Texture2D)base.CloneAsset(); t.pixels = (Color[])pixels.Clone(); return t; }
    }

    /// <summary>Missing art: a blank sprite.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        readonly List<int[]> submeshes = new List<int[]> { new int[0] };
        public int subMeshCount
        {
            get => submeshes.Count;
            set { while (submeshes.Count < value) submeshes.Add(new int[0]); if (value > 0 && submeshes.Count > value) submeshes.RemoveRange(value, submeshes.Count - value); }
        }
        public int vertexCount => vertices.Length;
        public int[] triangles
        {
            get { var all = new List<int>(); foreach (var s in submeshes) all.AddRange(s); return all.ToArray(); }
            set { submeshes.Clear(); submeshes.Add((int[])value.Clone()); }
        }
        public Bounds bounds { get; set; }
        public void Clear()
        {
            vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0];
            submeshes.Clear(); submeshes.Add(new int[0]);
        }
        public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); RecalculateBounds(); }
        public void SetTriangles(List<int> inTriangles, int submesh) => SetTriangles(inTriangles.ToArray(), submesh);
        public void SetTriangles(int[] inTriangles, int submesh)
        {
            if (submesh >= submeshes.Count) subMeshCount = submesh + 1;
            submeshes[submesh] = (int[])inTriangles.Clone();
        }
        /// <summary>
        /// Only channel 0 is kept and other channels are dropped, whereas Unity stores UVs in
        /// several channels.
        /// </summary>
        public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            var t = triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                var f = Vector3.Cross(vertices[t[i + 1]] - vertices[t[i]], vertices[t[i + 2]] - vertices[t[i]]);
                n[t[i]] += f; n[t[i + 1]] += f; n[t[i + 2]] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
        /// <summary>
        /// Empty here, so tangents are never computed, unlike Unity, which derives them from
        /// normals and UVs.
        /// </summary>
        public void RecalculateTangents() { }
        internal override Object CloneAsset()
        {
            var m = new Mesh { vertices = (Vector3[])vertices.Clone(), normals = (Vector3[])normals.Clone(), uv = (Vector2[])uv.Clone(), colors = (Color[])colors.Clone(), bounds = bounds, name = name };
            m.submeshes.Clear();
            foreach (var s in submeshes) m.submeshes.Add((int[])s.Clone());
            return m;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Returns the shared mesh itself and only creates one when none is set, whereas Unity's
        /// mesh getter gives this filter its own duplicate of the assigned mesh.
        /// </summary>
        public Mesh mesh { get => sharedMesh ?? (sharedMesh = new Mesh()); set => sharedMesh = value; }
    }

    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
        public LightShadows shadows { get; set; }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
    }

    public enum ShadowQuality { Disable, HardOnly, All }
    public enum ShadowResolution { Low, Medium, High, VeryHigh }
    public static class QualitySettings
    {
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.Medium;
        public static int masterTextureLimit { get; set; }
        public static int antiAliasing { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public class TextMesh : Component, Hosting.IShownText
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }
}
