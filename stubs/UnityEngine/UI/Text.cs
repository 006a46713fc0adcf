// Stand-in for UnityEngine.UI.Text: keeps its text and colour; the host's text command prints it.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour, Hosting.IShownText
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
        [field: SerializeField] public Color color { get; set; } = Color.black;
    }
}
