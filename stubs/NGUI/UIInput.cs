// Stand-in for NGUI's UIInput: a text field; setting value runs onChange, as typing would.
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

    public void HostType(string text) => value = text;
}
