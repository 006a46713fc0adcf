// Stand-in for NGUI's UIPanel: a group of widgets; draws nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public void RebuildAllDrawCalls() { }
}
