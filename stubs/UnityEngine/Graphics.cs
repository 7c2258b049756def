// Stand-in for UnityEngine's meshes, mesh renderers, render textures, lights, TextMesh and RenderSettings (engine not available here): they keep their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_mesh;
        /// <summary>
        /// Returns the stored mesh as is; Unity's mesh getter makes and assigns a copy of the
        /// shared mesh on first access.
        /// </summary>
        public Mesh mesh { get => m_mesh; set => m_mesh = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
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
        public static RenderTexture active { get; set; }
        /// <summary>
        /// Always makes a new texture, where Unity may hand back a pooled one; ReleaseTemporary
        /// frees nothing.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default, int antiAliasing = 1) =>
            new RenderTexture(width, height, depthBuffer, format) { antiAliasing = antiAliasing };
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float bounceIntensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }

    public sealed class TextMesh : Component
    {
        string m_text = "";
        public string text { get => m_text; set => m_text = value ?? ""; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f);
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
