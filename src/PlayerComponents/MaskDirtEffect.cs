/*
 * Stores the current dirt level and writes it to the target renderer's _DirtStrength shader
 * property whenever dirt is applied or cleared.
 */
using UnityEngine;

namespace Game.PlayerComponents
{
    public class MaskDirtEffect : MonoBehaviour, IMaskEffect
    {

        public float DirtAmount { get; set; } = 0;
        
        public static int ShaderPropertyDirtAmount = Shader.PropertyToID("_DirtStrength");

        public Renderer targetRenderer;
        
        public void ApplyEffect(float dirt)
        {
            DirtAmount = dirt;
            PushToShader();
        }

        public void ClearEffect()
        {
            DirtAmount = 0;
            PushToShader();
        }
        
        private void PushToShader()
        {
            // Renderer.material gives this renderer its own material copy, so other users of the
            // shared material are not changed.
            targetRenderer.material.SetFloat(ShaderPropertyDirtAmount, DirtAmount);
        }
    }
}
