// Stand-in for NGUI's UIScrollView: a scrolled list; nothing to scroll without a screen.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition() { }
}
