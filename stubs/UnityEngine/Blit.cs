// Stand-in for UnityEngine.Graphics' Blit: no pixels are drawn here; as in Unity, the destination becomes the active render target.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
            RenderTexture.active = dest;
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            RenderTexture.active = dest;
        }
    }
}
