// Stand-in for UnityEngine.UI.Toggle: its on state; a tap flips it.
namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour, Hosting.IClickTarget
    {
        [SerializeField] bool m_IsOn;
        public bool isOn { get => m_IsOn; set => m_IsOn = value; }
        void Hosting.IClickTarget.HostClick() => m_IsOn = !m_IsOn;
    }
}
