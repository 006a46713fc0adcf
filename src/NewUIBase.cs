using UnityEngine;

/// <summary>
/// Base of the NGUI menus and panels: Show and Hide activate and deactivate the panel's object.
/// </summary>
public class NewUIBase : MonoBehaviour
{
    public virtual void Show()
    {
        NGUITools.SetActive(base.gameObject, true);
    }

    public virtual void Hide()
    {
        NGUITools.SetActive(base.gameObject, false);
    }
}
