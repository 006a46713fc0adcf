// Stand-in for UnityEngine.EventSystems.EventTrigger, the component a scene puts on a UI object to call its scripts'
// methods on pointer and drag events: each entry calls a method by name on a target, as an inspector call does, so a
// copy made by Instantiate calls its own copy of the target. The host's click and drag commands raise the events.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerClick, BeginDrag, Drop, EndDrag }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDropHandler, IEndDragHandler
    {
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public MonoBehaviour target;
            public string method;
        }

        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id)
        {
            foreach (var e in triggers.ToArray())
                if (e.eventID == id && e.target != null) Engine.CallMessage(e.target, e.method);
        }

        public void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick);
        public void OnBeginDrag(PointerEventData eventData) => Execute(EventTriggerType.BeginDrag);
        public void OnDrop(PointerEventData eventData) => Execute(EventTriggerType.Drop);
        public void OnEndDrag(PointerEventData eventData) => Execute(EventTriggerType.EndDrag);
    }
}
