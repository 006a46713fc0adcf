// Stand-in for NGUI's UIRoot: the UI's scaling root.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}
