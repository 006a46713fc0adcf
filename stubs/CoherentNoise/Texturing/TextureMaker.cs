// Stand-in for CoherentNoise.Texturing.TextureMaker: a texture coloured from a ramp by the noise value
// (noise -1..1 read along the ramp's width) at each pixel's coordinates in [0, 1).
using UnityEngine;

namespace CoherentNoise.Texturing
{
    public static class TextureMaker
    {
        public static Texture RampTexture(int width, int height, Generator noise, Texture2D ramp)
        {
            var texture = new Texture2D(width, height);
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                {
                    float v = Mathf.Clamp01((noise.GetValue((float)x / width, (float)y / height, 0f) + 1f) * 0.5f);
                    texture.SetPixel(x, y, ramp.GetPixel(Mathf.Min(ramp.width - 1, (int)(v * ramp.width)), 0));
                }
            texture.Apply();
            return texture;
        }
    }
}
