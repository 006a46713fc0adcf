// Stand-in for UnityEngine.UI.Text: keeps its text; the host's text command prints it.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour, Hosting.IShownText
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }
}
