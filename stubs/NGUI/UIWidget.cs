// Stand-in for NGUI's UIWidget: a drawn UI element with colour, depth and anchors; draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public class AnchorPoint
    {
        public float relative;
        public int absolute;
        public void Set(float relative, float absolute) { this.relative = relative; this.absolute = Mathf.FloorToInt(absolute + 0.5f); }
    }

    public Color color = Color.white;
    public int depth;
    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
}
