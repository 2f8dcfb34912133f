// Stand-in for Unity's rendering objects (nothing is drawn): materials holding their properties, meshes, renderers with bounds, lights, text meshes, GL and GUI calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        // Shaders are engine assets: each name gives its one shader.
        public static Shader Find(string name)
        {
            lock (shaders)
            {
                Shader shader;
                if (!shaders.TryGetValue(name, out shader))
                {
                    shader = new Shader();
                    shader.name = name;
                    shaders[name] = shader;
                }
                return shader;
            }
        }
    }

    // Holds its shader and named properties.
    public class Material : Object
    {
        private Dictionary<string, object> properties = new Dictionary<string, object>();
        private static Material defaultMaterial;

        // A blank material asset (a placeholder) uses the standard shader.
        private Material() : this(Shader.Find("Standard"))
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            // The usual shaders' tint starts white.
            properties["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            CopyFrom(source);
        }

        // The engine's one built-in material, which primitives share.
        internal static Material Default
        {
            get
            {
                if (defaultMaterial == null)
                {
                    defaultMaterial = new Material(Shader.Find("Standard"));
                    defaultMaterial.name = "Default-Material";
                }
                return defaultMaterial;
            }
        }

        private void CopyFrom(Material source)
        {
            properties = new Dictionary<string, object>(source.properties);
        }

        internal override Object CloneAsset()
        {
            Material copy = (Material)base.CloneAsset();
            copy.CopyFrom(this);
            return copy;
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return Get("_Color", new Color(0f, 0f, 0f, 0f)); }
            set { properties["_Color"] = value; }
        }

        public Texture mainTexture
        {
            get { return Get<Texture>("_MainTex", null); }
            set { properties["_MainTex"] = value; }
        }

        private T Get<T>(string name, T fallback)
        {
            object value;
            return properties.TryGetValue(name, out value) && value is T ? (T)value : fallback;
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            properties[name + "_ST.scale"] = value;
        }

        // Readies the material for immediate-mode drawing, which goes nowhere here.
        public bool SetPass(int pass)
        {
            return pass >= 0;
        }
    }

    // Vertices and triangles; bounds follow the vertices as they are set.
    public class Mesh : Object
    {
        private Vector3[] verticesValue = new Vector3[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])verticesValue.Clone(); }
            set
            {
                verticesValue = value != null ? (Vector3[])value.Clone() : new Vector3[0];
                RecalculateBounds();
            }
        }

        public int[] triangles { get; set; } = new int[0];

        public Vector2[] uv { get; set; } = new Vector2[0];

        public Vector3[] normals { get; set; } = new Vector3[0];

        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
            Bounds b = new Bounds(verticesValue.Length > 0 ? verticesValue[0] : Vector3.zero, Vector3.zero);
            foreach (Vector3 v in verticesValue)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }

        internal override Object CloneAsset()
        {
            Mesh copy = (Mesh)base.CloneAsset();
            copy.triangles = (int[])triangles.Clone();
            copy.uv = (Vector2[])uv.Clone();
            copy.normals = (Vector3[])normals.Clone();
            return copy;
        }

        // The unit cube centred on the origin (CreatePrimitive).
        internal static Mesh Cube()
        {
            Mesh mesh = new Mesh();
            mesh.name = "Cube";
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                corners[i] = new Vector3((i & 1) != 0 ? 0.5f : -0.5f, (i & 2) != 0 ? 0.5f : -0.5f, (i & 4) != 0 ? 0.5f : -0.5f);
            }
            mesh.vertices = corners;
            mesh.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
            return mesh;
        }
    }

    public class MeshFilter : Component
    {
        private Mesh meshValue;
        // A copy shares the mesh and makes its own on first use of .mesh, as Unity's does.
        [System.NonSerialized]
        private bool ownsMesh;

        public Mesh sharedMesh
        {
            get { return meshValue; }
            set
            {
                meshValue = value;
                ownsMesh = false;
            }
        }

        // This object's own copy of the shared mesh, made on first use.
        public Mesh mesh
        {
            get
            {
                if (meshValue != null && !ownsMesh)
                {
                    string original = meshValue.name;
                    meshValue = (Mesh)meshValue.CloneAsset();
                    meshValue.name = original + " Instance";
                    ownsMesh = true;
                }
                return meshValue;
            }
            set
            {
                meshValue = value;
                ownsMesh = true;
            }
        }
    }

    public class Renderer : Component
    {
        private Material[] shared = new Material[0];
        // A copy shares the materials and makes its own on first use of .material, as Unity's does.
        [System.NonSerialized]
        private bool ownsMaterials;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set
            {
                shared = value != null ? (Material[])value.Clone() : new Material[0];
                ownsMaterials = false;
            }
        }

        // This renderer's own copies of its materials, made on first use as Unity does.
        public Material[] materials
        {
            get
            {
                if (!ownsMaterials)
                {
                    for (int i = 0; i < shared.Length; i++)
                    {
                        if (shared[i] != null)
                        {
                            Material copy = new Material(shared[i]);
                            copy.name = shared[i].name + " (Instance)";
                            shared[i] = copy;
                        }
                    }
                    ownsMaterials = true;
                }
                return (Material[])shared.Clone();
            }
            set
            {
                sharedMaterials = value;
                ownsMaterials = true;
            }
        }

        public Material material
        {
            get
            {
                Material[] all = materials;
                return all.Length > 0 ? all[0] : null;
            }
            set { materials = new[] { value }; }
        }

        internal virtual Mesh RenderedMesh
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                return filter != null ? filter.sharedMesh : null;
            }
        }

        // World-space box around the mesh drawn (a point at the object when it has none).
        public Bounds bounds
        {
            get
            {
                Mesh mesh = RenderedMesh;
                return transform.TransformBounds(mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.zero));
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public enum PrimitiveType
    {
        Cube = 3
    }

    public class Light : Behaviour
    {
    }

    public enum TextAnchor
    {
        MiddleCenter = 4
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = Color.white;

        public TextAnchor anchor { get; set; }

        public int fontSize { get; set; }

        public float characterSize { get; set; } = 1f;

        public float tabSize { get; set; } = 4f;
    }

    // Named only by generated delegate signatures.
    public class Font : Object
    {
    }

    // Named only by generated delegate signatures.
    public enum FontStyle
    {
    }

    // Named only by generated delegate signatures.
    public class Sprite : Object
    {
    }

    // Immediate-mode drawing; cameras render nothing, so the lines go nowhere.
    public static class GL
    {
        public const int LINES = 1;

        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void LoadOrtho()
        {
        }

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Color(Color c)
        {
        }

        public static void Vertex(Vector3 v)
        {
        }
    }

    // Immediate-mode GUI: the tint is held; labels are drawn nowhere.
    public static class GUI
    {
        public static Color color { get; set; } = UnityEngine.Color.white;

        public static void Label(Rect position, string text)
        {
        }
    }

    [System.Flags]
    public enum CopyTextureSupport
    {
        None = 0,
        Basic = 1,
        Copy3D = 2,
        DifferentTypes = 4,
        TextureToRT = 8,
        RTToTexture = 16
    }

    public static class SystemInfo
    {
        // Textures here are plain pixel arrays, so every copy is possible.
        public static CopyTextureSupport copyTextureSupport
        {
            get { return CopyTextureSupport.Basic | CopyTextureSupport.Copy3D | CopyTextureSupport.DifferentTypes | CopyTextureSupport.TextureToRT | CopyTextureSupport.RTToTexture; }
        }
    }
}
