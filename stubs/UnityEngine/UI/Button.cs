// Stand-in for UnityEngine.UI.Button: a tap (the host's click) invokes onClick while the button is interactable.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour, Hosting.IClickTarget
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        [field: SerializeField] public bool interactable { get; set; } = true;

        void Hosting.IClickTarget.HostClick() { if (interactable) m_OnClick.Invoke(); }
    }
}
