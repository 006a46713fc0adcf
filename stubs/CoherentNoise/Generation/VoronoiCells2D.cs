// Stand-in for CoherentNoise.Generation.Voronoi.VoronoiCells2D: 2D Voronoi cells. Each unit cell (after Frequency
// scaling) holds one feature point placed by the seed; a point takes the value that the source gives for the cell
// whose feature point is nearest. Period > 0 repeats the cells with that period.
using System;

namespace CoherentNoise.Generation.Voronoi
{
    public class VoronoiCells2D : Generator
    {
        readonly int seed;
        readonly Func<int, int, float> cellValueSource;
        public int Period { get; set; }
        public float Frequency { get; set; } = 1f;

        public VoronoiCells2D(int seed, Func<int, int, float> cellValueSource)
        {
            this.seed = seed;
            this.cellValueSource = cellValueSource;
        }

        public override float GetValue(float x, float y, float z)
        {
            x *= Frequency; y *= Frequency;
            int cx = (int)Math.Floor(x), cy = (int)Math.Floor(y);
            int bestX = cx, bestY = cy;
            float best = float.MaxValue;
            for (int i = cx - 1; i <= cx + 1; i++)
                for (int j = cy - 1; j <= cy + 1; j++)
                {
                    float dx = i + Feature(i, j, 0) - x, dy = j + Feature(i, j, 1) - y;
                    float d = dx * dx + dy * dy;
                    if (d < best) { best = d; bestX = i; bestY = j; }
                }
            return cellValueSource(Wrap(bestX), Wrap(bestY));
        }

        int Wrap(int c) => Period > 0 ? ((c % Period) + Period) % Period : c;

        /// <summary>The feature point's offset within cell (i, j) along one axis, in [0, 1).</summary>
        float Feature(int i, int j, int axis)
        {
            i = Wrap(i); j = Wrap(j);
            unchecked
            {
                uint h = (uint)seed * 0x9E3779B1u ^ (uint)i * 0x85EBCA77u ^ (uint)j * 0xC2B2AE3Du ^ (uint)axis * 0x27D4EB2Fu;
                h ^= h >> 15; h *= 0x2C1B3C6Du; h ^= h >> 12; h *= 0x297A2D39u; h ^= h >> 15;
                return (h & 0xFFFFFF) / 16777216f;
            }
        }
    }
}
