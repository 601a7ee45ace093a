// Stand-in for the Standard Assets image effects helper: sets the distortion material's values and blits (nothing is drawn).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public static class ImageEffects
    {
        public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
        {
            material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
            material.SetFloat("_Angle", angle * Mathf.Deg2Rad);
            Graphics.Blit(source, destination, material);
        }
    }
}
