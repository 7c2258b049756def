// Stand-in for UnityEngine's meshes, mesh/line/trail renderers, render textures, lights, TextMesh and RenderSettings (engine not available here): they keep their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
        public int vertexCount => vertices.Length;
        public int subMeshCount { get; set; } = 1;
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) return;
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals() { }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
        public void SetVertices(List<Vector3> inVertices) => vertices = inVertices.ToArray();
        public void SetTriangles(int[] tris, int submesh) => triangles = tris;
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
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public float GetBlendShapeWeight(int index) => 0f;
        public void SetBlendShapeWeight(int index, float value) { }
    }

    public enum LineTextureMode { Stretch = 0, Tile = 1, DistributePerSegment = 2, RepeatPerSegment = 3 }

    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];
        public int positionCount { get => m_positions.Length; set => System.Array.Resize(ref m_positions, value); }
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public LineTextureMode textureMode { get; set; }
        public void SetPosition(int index, Vector3 position) => m_positions[index] = position;
        public Vector3 GetPosition(int index) => m_positions[index];
        public void SetPositions(Vector3[] positions) => m_positions = (Vector3[])positions.Clone();
        public int GetPositions(Vector3[] positions) { System.Array.Copy(m_positions, positions, System.Math.Min(positions.Length, m_positions.Length)); return m_positions.Length; }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool emitting { get; set; } = true;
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
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float bounceIntensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1f;
        public int cullingMask { get; set; } = -1;
    }

    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

    public sealed class TextMesh : Component
    {
        string m_text = "";
        public string text { get => m_text; set => m_text = value ?? ""; }
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public Object font { get; set; }
        public UI.FontStyle fontStyle { get; set; }
        public TextAlignment alignment { get; set; }
        public UI.TextAnchor anchor { get; set; }
    }

    public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f);
        public static Color ambientSkyColor { get; set; } = new Color(0.2f, 0.2f, 0.2f);
        public static AmbientMode ambientMode { get; set; }
        public static float ambientIntensity { get; set; } = 1f;
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Material skybox { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawRay(Ray r) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling = true) { }
    }
}
