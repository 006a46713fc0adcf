using System;
using UnityEngine;

/// <summary>
/// The game scene's messages: hints at the top or centre, and error messages.
/// </summary>
public class UIMessage : MonoBehaviour
{
    public enum MessageSize
    {
        Small,
        Medium,
    }

    public enum MessagePosition
    {
        Top,
        Center,
    }

    /// <summary>
    /// A shown message, which its caller ends.
    /// </summary>
    public class MessageEntry : MonoBehaviour
    {
        public UILabel txtMessage;

        public UISprite imgIcon;

        public void ShowOver()
        {
            Destroy(base.gameObject);
        }
    }

    /// <summary>
    /// A hint that stays up until its caller ends it.
    /// </summary>
    public MessageEntry ShowMessage(string text, MessageSize size, MessagePosition position)
    {
        GameObject go = new GameObject(position.ToString() + size.ToString());
        go.transform.SetParent(base.transform, false);
        MessageEntry entry = go.AddComponent<MessageEntry>();
        entry.txtMessage = go.AddComponent<UILabel>();
        entry.txtMessage.text = text;
        return entry;
    }

    /// <summary>
    /// A hint with an item's icon beside the text.
    /// </summary>
    public MessageEntry ShowMessage(string text, string spriteName, MessagePosition position)
    {
        MessageEntry entry = ShowMessage(text, MessageSize.Medium, position);
        entry.imgIcon = new GameObject("Icon").AddComponent<UISprite>();
        entry.imgIcon.transform.SetParent(entry.transform, false);
        entry.imgIcon.spriteName = spriteName;
        return entry;
    }

    // An error message stays up this many seconds.
    private const float ERROR_SHOW_TIME = 2f;

    /// <summary>
    /// An error on the error line, or a hint in the centre that goes by itself after the same time.
    /// </summary>
    public void ShowMessage(string text, bool isError)
    {
        if (isError)
        {
            ShowErrorMessage(text);
            return;
        }
        MessageEntry entry = ShowMessage(text, MessageSize.Medium, MessagePosition.Center);
        Destroy(entry.gameObject, ERROR_SHOW_TIME);
    }

    private UILabel errorLabel;

    /// <summary>
    /// The text on the error line for a moment; a new error replaces the one shown.
    /// </summary>
    public void ShowErrorMessage(string text)
    {
        if (errorLabel == null)
        {
            GameObject go = new GameObject("Error");
            go.transform.SetParent(base.transform, false);
            errorLabel = go.AddComponent<UILabel>();
        }
        errorLabel.text = text;
        errorLabel.gameObject.SetActive(true);
        CancelInvoke("HideErrorMessage");
        Invoke("HideErrorMessage", ERROR_SHOW_TIME);
    }

    private void HideErrorMessage()
    {
        errorLabel.gameObject.SetActive(false);
    }
}
