// Stand-in for UnityEngine's meshes, mesh/line/trail renderers, render textures, lights, TextMesh and RenderSettings (engine not available here): they keep their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_mesh;
        public Mesh sharedMesh { get => m_mesh; set => m_mesh = value; }
        public Mesh mesh { get => m_mesh; set => m_mesh = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];
        public bool loop { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public void SetPosition(int index, Vector3 position) => m_positions[index] = position;
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public void Clear() { }
    }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, DefaultHDR = 9 }
    public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool IsCreated() => true;
        public bool Create() => true;
        public void Release() { }
        public static RenderTexture active { get; set; }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default, int antiAliasing = 1) =>
            new RenderTexture(width, height, depthBuffer, format) { antiAliasing = antiAliasing };
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float bounceIntensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public int cullingMask { get; set; } = -1;
    }

    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    public sealed class TextMesh : Component
    {
        string m_text = "";
        public string text { get => m_text; set => m_text = value ?? ""; }
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public Object font { get; set; }
        public UI.FontStyle fontStyle { get; set; }
        public TextAlignment alignment { get; set; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f);
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawRay(Ray r) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
