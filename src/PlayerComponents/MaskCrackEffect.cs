using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.PlayerComponents
{
    /// <summary>
    /// Keeps up to eight cracks and uploads them to the renderer through a property block.
    /// </summary>
    public class MaskCrackEffect : MonoBehaviour, IMaskEffect
    {
        [Header("Cracks")]
        [Range(0.1f, 0.2f)] [SerializeField] private float defaultRadius = 0.12f;
        [Range(1, 8)] [SerializeField] private int maxCracks = 8;

        public Renderer targetRenderer;

        [Serializable]
        private struct Crack
        {
            public Vector2 Uv;
            public float Radius;
            public float Seed;
        }

        private readonly List<Crack> _cracks = new();
        private float _crackAccumulator;
        private System.Random random;

        // Shader property IDs
        private static readonly int CrackCountId   = Shader.PropertyToID("_CrackCount");
        private static readonly int CrackCentersId = Shader.PropertyToID("_CrackCenters");
        private static readonly int CrackRadiiId   = Shader.PropertyToID("_CrackRadii");

        // Reusable material property block so we never dirty the shared material
        private MaterialPropertyBlock _mpb;

        /// <summary>
        /// Arrays sent to the shader are always this size; unused slots are zero.
        /// </summary>
        private const int MaxCracksShader = 8; // must match array size in the shader

        private void Start()
        {
            _mpb = new MaterialPropertyBlock();
            // `is null` skips Unity's destroyed-object check, so a destroyed renderer that is
            // still assigned is kept.
            if (targetRenderer is null)
                targetRenderer = GetComponent<Renderer>();
            
            random = new System.Random();
        }

        /// <summary>
        /// The damage fraction 0–1 sets how many cracks should exist.
        /// </summary>
        public void ApplyEffect(float damageFraction)
        {
            float fraction = Mathf.Clamp01(damageFraction);
            // The cap is maxCracks, held to 1–8; with maxCracks 8 the cap is 8.
            int cap = Mathf.Clamp(maxCracks, 1, MaxCracksShader);
            // With cap 8, fraction 0.75 gives 6 cracks.
            int desiredCount = Mathf.Clamp(Mathf.RoundToInt(fraction * cap), 0, cap);

            int canAdd = desiredCount - _cracks.Count;
            // Cracks are only ever added here; lower damage does not remove any until ClearEffect.
            if (canAdd <= 0) return;

            for (int i = 0; i < canAdd; i++)
            {
                AddCrack(new Vector2(UnityEngine.Random.value, UnityEngine.Random.value),
                         defaultRadius);
            }
        }

        public void ClearEffect()
        {
            _cracks.Clear();
            _crackAccumulator = 0f;
            PushToShader();
        }

        // ─── Public API ────────────────────────────────────────────────────────

        /// <param name="uv">Crack centre in UV space (0–1 both axes).</param>
        /// <param name="radius">
        ///   Crack size in UV units.
        ///   Typical range 0.03 (fine spiderweb) … 0.2 (large impact crater).
        /// </param>
        public void AddCrack(Vector2 uv, float radius)
        {
            // Seed is passed to the shader in the z channel of each centre.
            float seed = random.Next(0,100000);

            _cracks.Add(new Crack { Uv = uv, Radius = radius, Seed = seed });

            // FIFO eviction when over cap
            int cap = Mathf.Clamp(maxCracks, 1, MaxCracksShader);
            while (_cracks.Count > cap)
                _cracks.RemoveAt(0);

            PushToShader();
        }

        /// <summary>
        /// Replace all cracks at once (e.g., load a pre-dented mask).
        /// </summary>
        public void SetCracks(IReadOnlyList<Vector2> uvs, float radius)
        {
            _cracks.Clear();
            // Extra UVs past the cap are ignored.
            int cap = Mathf.Min(uvs.Count, Mathf.Clamp(maxCracks, 1, MaxCracksShader));
            for (int i = 0; i < cap; i++)
                _cracks.Add(new Crack { Uv = uvs[i], Radius = radius, Seed = random.Next(0,100000) });
            PushToShader();
        }

        // ─── Shader upload ─────────────────────────────────────────────────────

        private void PushToShader()
        {
            // Without a renderer, crack data is kept but never uploaded.
            if (targetRenderer == null) return;

            int count = Mathf.Min(_cracks.Count, MaxCracksShader);

            var centers = new Vector4[MaxCracksShader];
            var radii   = new float[MaxCracksShader];

            for (int i = 0; i < MaxCracksShader; i++)
            {
                if (i < count)
                {
                    centers[i] = new Vector4(_cracks[i].Uv.x, _cracks[i].Uv.y,
                                             _cracks[i].Seed, 0f);
                    radii[i]   = _cracks[i].Radius;
                }
                else
                {
                    centers[i] = Vector4.zero;
                    radii[i]   = 0f;
                }
            }

            // Use MaterialPropertyBlock so we don’t instantiate a new material
            targetRenderer.GetPropertyBlock(_mpb);
            _mpb.SetFloat(CrackCountId, count);
            _mpb.SetVectorArray(CrackCentersId, centers);
            _mpb.SetFloatArray(CrackRadiiId, radii);
            targetRenderer.SetPropertyBlock(_mpb);
        }
    }
}
