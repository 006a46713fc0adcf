// Stand-in for NGUI's UIEventListener: delegates for events on its object; a tap calls onClick, and a
// second tap within a quarter second also onDoubleClick; a held finger calls onPress.
using UnityEngine;
using UnityEngine.Hosting;

public class UIEventListener : MonoBehaviour, IClickTarget, IPressTarget
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public ObjectDelegate onDragOver;
    public ObjectDelegate onDragOut;
    public VoidDelegate onDragEnd;
    public VoidDelegate onDoubleClick;

    float lastClickTime = float.NegativeInfinity;

    public void HostPress(bool pressed) => onPress?.Invoke(gameObject, pressed);

    public void HostClick()
    {
        onPress?.Invoke(gameObject, true);
        onPress?.Invoke(gameObject, false);
        onClick?.Invoke(gameObject);
        if (Time.unscaledTime - lastClickTime < 0.25f) onDoubleClick?.Invoke(gameObject);
        lastClickTime = Time.unscaledTime;
    }
}
