// Stand-in for the CoherentNoise library's base: a noise generator sampled at a point, and its Translate extension.
using UnityEngine;

namespace CoherentNoise
{
    public abstract class Generator
    {
        public abstract float GetValue(float x, float y, float z);
        public float GetValue(Vector3 v) => GetValue(v.x, v.y, v.z);
    }

    public static class NoiseEx
    {
        /// <summary>The source sampled at a point moved by (x, y, z).</summary>
        public static Generator Translate(this Generator source, float x, float y, float z) => new Generation.Displacement.Translate(source, x, y, z);
    }
}
