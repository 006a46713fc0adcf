using UnityEngine;

/// <summary>
/// The hint bubble of the menu intro.
/// </summary>
public class S_UIMessage : MonoBehaviour
{
    public UILabel txtMessage;

    public void Show(string message, Vector3 position)
    {
        this.txtMessage.text = message;
        base.transform.localPosition = position;
        NGUITools.SetActive(base.gameObject, true);
    }

    public void ShowOver()
    {
        NGUITools.SetActive(base.gameObject, false);
    }
}
