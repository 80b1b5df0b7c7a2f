// Stand-in for Unity's rendering data: values are kept so that they can be read back; nothing
// is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private readonly MaterialPropertyBlock properties = new();
        /// <summary>
        /// Unity's first read of material makes a copy of the renderer's shared material; this one
        /// starts as an empty Material with no shader or values.
        /// </summary>
        private Material instance;

        /// <summary>
        /// The renderer's own material, made on first use.
        /// </summary>
        public Material material => instance ??= new Material();

        public void GetPropertyBlock(MaterialPropertyBlock dest) => dest.CopyFrom(properties);

        public void SetPropertyBlock(MaterialPropertyBlock source) => properties.CopyFrom(source);
    }

    public class Material
    {
        private readonly Dictionary<int, float> floats = new();

        public void SetFloat(int nameID, float value) => floats[nameID] = value;

        public float GetFloat(int nameID) => floats.GetValueOrDefault(nameID);
    }

    public class MaterialPropertyBlock
    {
        private readonly Dictionary<int, object> values = new();

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            values.Clear();
            foreach (var pair in other.values)
                values[pair.Key] = pair.Value;
        }

        public void SetFloat(int nameID, float value) => values[nameID] = value;
        public void SetVectorArray(int nameID, Vector4[] values) => this.values[nameID] = values.Clone();
        public void SetFloatArray(int nameID, float[] values) => this.values[nameID] = values.Clone();
        public float GetFloat(int nameID) => values.TryGetValue(nameID, out var value) ? (float)value : 0;
        public Vector4[] GetVectorArray(int nameID) => values.GetValueOrDefault(nameID) as Vector4[];
        public float[] GetFloatArray(int nameID) => values.GetValueOrDefault(nameID) as float[];
    }

    public static class Shader
    {
        private static readonly Dictionary<string, int> ids = new();

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out var id))
                    ids[name] = id = ids.Count + 1;
                return id;
            }
        }
    }
}
