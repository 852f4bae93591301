// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and event system (UnityEngine.EventSystems):
// the parts the game calls. A Button's onClick and an EventTrigger's entries run when the example taps them.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 arg) { foreach (var c in calls.ToArray()) c(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();

        internal override Component CopyFor(GameObject go)
        {
            var copy = (Button)base.CopyFor(go);
            copy.onClick = new ButtonClickedEvent();
            return copy;
        }
    }

    public class Shadow : Behaviour
    {
        public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5f);
    }

    public class Outline : Shadow { }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
    }

    public class EventTrigger : Behaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers { get; private set; } = new List<Entry>();

        /// <summary>
        /// This stub only ever runs pointer-up entries; Unity's EventTrigger also runs enter, exit,
        /// down and click entries from its other handlers.
        /// </summary>
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
                if (entry.eventID == EventTriggerType.PointerUp) entry.callback.Invoke(eventData);
        }

        internal override Component CopyFor(GameObject go)
        {
            var copy = (EventTrigger)base.CopyFor(go);
            copy.triggers = new List<Entry>();
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Named by a file's using; nothing of it is called.</summary>
    public static class SceneManager { }
}
