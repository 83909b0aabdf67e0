// Stand-in for Unity's materials, renderers, textures and sprites: a material is a store of named
// properties, a renderer hands out its own copies of its materials as Unity does. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader carrying that name, whereas Unity returns null when no
        /// shader of that name can be found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        internal Renderer owner;

        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "Material" : shader.name; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var p in source.properties) properties[p.Key] = p.Value;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        /// <summary>
        /// This is true only for names set on this material or copied from its source, while Unity
        /// answers from the properties its shader declares, whether set or not.
        /// </summary>
        public bool HasProperty(string name) { return properties.ContainsKey(name); }

        public void SetFloat(string name, float value) { properties[name] = value; }
        public void SetVector(string name, Vector4 value) { properties[name] = value; }
        public void SetColor(string name, Color value) { properties[name] = value; }

        public float GetFloat(string name) { return Get(name, 0f); }

        public Vector4 GetVector(string name)
        {
            object v;
            if (properties.TryGetValue(name, out v) && v is Color c) return (Vector4)c;
            return Get(name, Vector4.zero);
        }

        public Color GetColor(string name)
        {
            object v;
            if (properties.TryGetValue(name, out v) && v is Vector4 c) return (Color)c;
            return Get(name, new Color(0f, 0f, 0f, 0f));
        }

        T Get<T>(string name, T fallback)
        {
            object v;
            return properties.TryGetValue(name, out v) && v is T t ? t : fallback;
        }
    }

    public class Renderer : Component
    {
        Material[] slots = new Material[0];
        bool m_enabled = true;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

        // The materials as assigned, with no copies made.
        public Material[] sharedMaterials { get { return (Material[])slots.Clone(); } set { slots = (Material[])value.Clone(); } }

        public Material sharedMaterial
        {
            get { return slots.Length > 0 ? slots[0] : null; }
            set { if (slots.Length == 0) slots = new Material[1]; slots[0] = value; }
        }

        // This renderer's own copies: a material it doesn't own yet is copied on first use.
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < slots.Length; i++) slots[i] = Own(slots[i]);
                return (Material[])slots.Clone();
            }
            set { slots = (Material[])value.Clone(); }
        }

        public Material material
        {
            get { return slots.Length > 0 ? slots[0] = Own(slots[0]) : null; }
            set { sharedMaterial = value; }
        }

        Material Own(Material m)
        {
            if (m == null || m.owner == this) return m;
            return new Material(m) { owner = this, name = m.name + " (Instance)" };
        }

        internal override void AfterClone() { slots = (Material[])slots.Clone(); }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, DXT1 = 10, DXT5 = 12 }

    public class Texture : Object
    {
        public virtual int width { get; internal set; }
        public virtual int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format;
        // RGBA bytes, bottom row first as Unity keeps them.
        internal byte[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            // Four bytes per pixel whatever the format, and mipChain is ignored, so no mip levels
            // exist, unlike Unity.
            pixels = new byte[width * height * 4];
        }

        internal void SetData(int width, int height, byte[] rgba)
        {
            this.width = width;
            this.height = height;
            format = TextureFormat.RGBA32;
            pixels = rgba;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(rect.width * pivot.x, rect.height * pivot.y) };
        }
    }
}
