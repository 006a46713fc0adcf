// Stand-in for CoherentNoise.Generation.Displacement.Translate: samples its source at a shifted point.
namespace CoherentNoise.Generation.Displacement
{
    public class Translate : Generator
    {
        readonly Generator source;
        readonly float dx, dy, dz;
        public Translate(Generator source, float x, float y, float z) { this.source = source; dx = x; dy = y; dz = z; }
        public override float GetValue(float x, float y, float z) => source.GetValue(x + dx, y + dy, z + dz);
    }
}
