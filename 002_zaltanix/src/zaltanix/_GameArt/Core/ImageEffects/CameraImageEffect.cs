/*
 * Post-processes the camera's rendered frame by copying it through EffectMaterial, also in edit
 * mode; the material's shader decides the effect.
 */
using UnityEngine;

namespace Zaltanix._GameArt.Core.ImageEffects
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Camera))]
    public class CameraImageEffect : MonoBehaviour
    {
        public Material EffectMaterial;

        protected void OnRenderImage(RenderTexture source, RenderTexture target)
        {
            Graphics.Blit(source, target, EffectMaterial);
        }
    }
}
