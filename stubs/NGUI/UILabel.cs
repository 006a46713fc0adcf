// Stand-in for NGUI's UILabel: keeps its text, which the host's text command shows.
using UnityEngine.Hosting;

public class UILabel : UIWidget, IShownText
{
    public string text { get; set; } = "";
}
