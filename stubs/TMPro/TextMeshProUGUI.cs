// Stand-in for TMPro.TextMeshProUGUI: keeps its text; the host's text command prints it.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour, UnityEngine.Hosting.IShownText
    {
        [SerializeField] string m_text = "";
        public string text { get => m_text; set => m_text = value ?? ""; }
    }
}
