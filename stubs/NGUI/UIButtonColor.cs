// Stand-in for NGUI's UIButtonColor: the colours a button takes by state; paints nothing.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public Color defaultColor = Color.white;
    public Color hover = Color.white;
    public Color pressed = Color.grey;
    public Color disabledColor = Color.grey;
    public void UpdateColor(bool isEnabled, bool immediate) { }
}
