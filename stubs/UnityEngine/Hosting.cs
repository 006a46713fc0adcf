// What the host reads from the stand-ins: a component a tap acts on, one held down, one that shows text, one typed into.
namespace UnityEngine.Hosting
{
    /// <summary>A component that does something when tapped (Button.onClick, UIButton.onClick, UIEventListener.onClick).</summary>
    public interface IClickTarget { void HostClick(); }
    /// <summary>A component that answers a finger held on it and let go (UIEventListener.onPress).</summary>
    public interface IPressTarget { void HostPress(bool pressed); }
    /// <summary>A component that shows text on screen (Text, UILabel, TextMeshProUGUI, TextMesh).</summary>
    public interface IShownText { string text { get; } }
    /// <summary>A text field that the player types into (UIInput).</summary>
    public interface ITextInput { void HostType(string text); }
}
