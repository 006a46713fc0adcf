// Stand-in for UnityStandardAssets.ImageEffects: camera effects that keep their settings and draw nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour { }
    public class VignetteAndChromaticAberration : MonoBehaviour { public float intensity = 0.036f; }
    public class Bloom : MonoBehaviour { }
    public class EdgeDetection : MonoBehaviour { }
}
