// Stand-in for NGUI's UISlider: keeps its value.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public float value;
}
