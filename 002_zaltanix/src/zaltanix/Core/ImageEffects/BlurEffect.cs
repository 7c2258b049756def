/*
 * Camera post-process that blurs the rendered frame. The frame is first copied into a smaller
 * temporary texture, then blurMaterial is applied iterations times by passing the image between
 * temporary textures, and finally the result is copied to the destination.
 */
using UnityEngine;


namespace Zaltanix.Core.ImageEffects
{
    public class BlurEffect : MonoBehaviour
    {
        public Material blurMaterial;
        [Range(0, 10)] public int iterations = 0;
        [Range(0, 4)] public int downResolution = 0;

        void OnRenderImage(RenderTexture src, RenderTexture dst)
        {
            // Each shift step halves the size. Example: a 1920x1080 source with downResolution 2
            // gives a 480x270 buffer.
            int width = src.width >> downResolution;
            int height = src.height >> downResolution;
            RenderTexture temporaryBuffer = RenderTexture.GetTemporary(width, height);
            Graphics.Blit(src, temporaryBuffer);

            // Each pass releases the previous buffer right after reading it, so at most two
            // temporaries exist at once. With iterations 0, the frame is only downscaled and
            // copied back.
            for (int i = 0; i < iterations; i++)
            {
                RenderTexture nextTemporaryBuffer = RenderTexture.GetTemporary(width, height);
                Graphics.Blit(temporaryBuffer, nextTemporaryBuffer, blurMaterial);
                RenderTexture.ReleaseTemporary(temporaryBuffer);
                temporaryBuffer = nextTemporaryBuffer;
            }

            Graphics.Blit(temporaryBuffer, dst);
            RenderTexture.ReleaseTemporary(temporaryBuffer);
        }
    }
}
