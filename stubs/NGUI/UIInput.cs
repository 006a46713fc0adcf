// Stand-in for NGUI's UIInput: a text field; setting value runs onChange, as typing would, and the Done key that ends typing runs onSubmit.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour, UnityEngine.Hosting.ITextInput
{
    public UILabel label;
    public string defaultText = "";
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public bool isEnabled = true;
    string current = "";

    public string value
    {
        get => current;
        set
        {
            if (current == value) return;
            current = value;
            if (label != null) label.text = value;
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>
    /// Typing ends with the keyboard's Done key, which submits the field.
    /// </summary>
    public void HostType(string text)
    {
        value = text;
        EventDelegate.Execute(onSubmit);
    }
}
