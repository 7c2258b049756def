// Stand-in for UnityEngine's renderers, Canvas, CanvasGroup and Sprite (engine not available here): they keep their values.
using System;

namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        Material[] m_materials = new Material[0];
        public Material sharedMaterial { get => m_materials.Length > 0 ? m_materials[0] : null; set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; } }
        public Material[] sharedMaterials { get => (Material[])m_materials.Clone(); set => m_materials = (Material[])(value ?? new Material[0]).Clone(); }
        /// <summary>
        /// Gets and sets the shared material itself, so a change reaches every renderer that shares
        /// it. Unity's material and materials give this renderer its own copies on first access.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; m_pixels = new Color[Math.Max(0, width * height)]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) m_pixels[y * width + x] = color; }
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; set; }
        public Vector2 pivot { get; set; }
        public Texture2D texture { get; set; }
        public float pixelsPerUnit { get; set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
    }
}

namespace UnityEngine.Rendering
{
}

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader, and each call gives a different object, while Unity returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly System.Collections.Generic.Dictionary<string, object> m_values = new System.Collections.Generic.Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
        public void SetFloat(string name, float value) => m_values[name] = value;
        public float GetFloat(string name) => m_values.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetVector(string name, Vector4 value) => m_values[name] = value;
        public void SetTexture(string name, Texture value) => m_values[name] = value;
    }
}
