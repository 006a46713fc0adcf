// Stand-in for NGUI's UIButton: a tap runs its onClick delegates while the button is enabled.
using System.Collections.Generic;
using UnityEngine.Hosting;

public class UIButton : UIButtonColor, IClickTarget
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    bool disabled;

    public bool isEnabled
    {
        get => enabled && !disabled;
        set => disabled = !value;
    }

    public void HostClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}
