// Stand-in for Unity's rendering types (Unity engine, not available here): materials hold their properties, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        // Any name gives a blank shader of that name (the same one for the same name).
        public static Shader Find(string name)
        {
            // Unlike Unity, where Find gives null for a shader name it cannot find, this stub
            // never returns null.
            if (!found.TryGetValue(name, out Shader s)) {
                s = new Shader();
                s.name = name;
                found[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        Shader _shader;
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) { _shader = shader; name = ""; }

        public Material(Material source)
        {
            name = source.name;
            _shader = source._shader;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Shader shader { get => _shader; set => _shader = value; }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture v) ? v : null;
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
    }

    public class Texture : Object { }

    public sealed class Texture2D : Texture
    {
        /// <summary>
        /// The width and height are ignored in this stub, unlike Unity, whose texture is created at
        /// that size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class RenderTexture : Texture { }

    public sealed class Sprite : Object { }

    public sealed class Mesh : Object
    {
        Vector3[] _vertices = new Vector3[0];
        Vector3[] _normals = new Vector3[0];
        int[] _triangles = new int[0];

        // As in Unity, the arrays are copied in and out.
        public Vector3[] vertices { get => (Vector3[])_vertices.Clone(); set => _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        public Vector3[] normals { get => (Vector3[])_normals.Clone(); set => _normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        /// <summary>
        /// Unlike Unity, which refuses and logs an error when a triangle index points past the
        /// vertex count, this stub stores any indices unchecked.
        /// </summary>
        public int[] triangles { get => (int[])_triangles.Clone(); set => _triangles = value == null ? new int[0] : (int[])value.Clone(); }
    }

    public sealed class MeshFilter : Component
    {
        Mesh _mesh;
        public Mesh mesh { get => _mesh; set => _mesh = value; }
    }

    public class Renderer : Component
    {
        bool _receiveShadows = true;
        Material[] mats = new Material[0];
        Material[] own = new Material[0];   // per slot: the copy this renderer made for itself, if any

        public bool receiveShadows { get => _receiveShadows; set => _receiveShadows = value; }

        public Material sharedMaterial
        {
            get => mats.Length > 0 ? mats[0] : null;
            set {
                if (mats.Length == 0) { mats = new Material[1]; own = new Material[1]; }
                mats[0] = value;
                own[0] = null;
            }
        }

        // The renderer's own copy, made on first use; a material assigned from outside is copied too.
        public Material material
        {
            get => mats.Length > 0 ? Own(0) : null;
            set => sharedMaterial = value;
        }

        public Material[] sharedMaterials
        {
            get => (Material[])mats.Clone();
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); own = new Material[mats.Length]; }
        }

        Material Own(int i)
        {
            if ((object)mats[i] == null || (object)own[i] == (object)mats[i]) return mats[i];
            Material m = new Material(mats[i]);
            m.name = mats[i].name + " (Instance)";
            mats[i] = own[i] = m;
            return m;
        }

        // A clone keeps the materials in use (the original's copies included) as shared ones.
        internal override void OnCloned()
        {
            base.OnCloned();
            mats = (Material[])mats.Clone();
            own = new Material[mats.Length];
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public sealed class QualitySettings : Object
    {
        static int level;
        /// <summary>
        /// In this stub the index is only stored and nothing changes, unlike Unity, which switches
        /// to that quality level's settings.
        /// </summary>
        public static void SetQualityLevel(int index) { level = index; }
    }

    [System.Flags]
    public enum DepthTextureMode { Depth = 1 }
}
