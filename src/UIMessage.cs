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
        public void ShowOver() { throw new NotImplementedException(); }
    }

    public MessageEntry ShowMessage(string text, MessageSize size, MessagePosition position) { throw new NotImplementedException(); }

    public MessageEntry ShowMessage(string text, string spriteName, MessagePosition position) { throw new NotImplementedException(); }

    public void ShowMessage(string text, bool isError) { throw new NotImplementedException(); }

    public void ShowErrorMessage(string text) { throw new NotImplementedException(); }
}
