// Stand-in for Unity's UI (not Unity itself; nothing is drawn): Graphic, Text, Image, Button with
// onClick listeners, CanvasGroup, and the EventSystem that remembers the selected object.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Invoke runs listeners in the order added, over a copy, so one added during a call waits for
    /// the next Invoke.
    /// </summary>
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField] Color _color = Color.white;
        public virtual Color color { get { return _color; } set { _color = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] string _text = "";
        public virtual string text { get { return _text; } set { _text = value; } }
    }

    public class Image : Graphic { }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        static EventSystem _current;
        public static EventSystem current { get { return _current ? _current : null; } set { _current = value; } }
        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// The newest EventSystem constructed becomes current, where Unity sets current when one is
        /// enabled.
        /// </summary>
        public EventSystem() { _current = this; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}
