/*
 * Static helpers: a component found by child path, a component added only when missing, a
 * null-tolerant text set, and EventTrigger listeners grouped one entry per event type.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Util
{
    // 按路径取子节点上的组件
    public static T GetChildControl<T>(GameObject go, string path) where T : Component
    {
        // Path is relative to go and may contain slashes, such as imgBG/btnClose; with no such
        // child Find returns null and this line throws.
        return go.transform.Find(path).GetComponent<T>();
    }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        return comp;
    }

    public static T AddMissingComponent<T>(Component comp) where T : Component
    {
        return comp.gameObject.AddMissingComponent<T>();
    }

    public static void SetText(Text txt, string str)
    {
        if (txt != null)
        {
            txt.text = str;
        }
    }

    public static void AddListener(EventTrigger et, EventTriggerType type, UnityAction<BaseEventData> action)
    {
        // Reuses the entry for the type, so every action for one event type lives in a single
        // Entry.
        EventTrigger.Entry entry = et.triggers.Find(e => e.eventID == type);
        if (entry == null)
        {
            entry = new EventTrigger.Entry { eventID = type };
            et.triggers.Add(entry);
        }
        entry.callback.AddListener(action);
    }

    public static void RemoveListener(EventTrigger et, EventTriggerType type, UnityAction<BaseEventData> action)
    {
        // No entry for the type does nothing.
        et.triggers.Find(e => e.eventID == type)?.callback.RemoveListener(action);
    }
}
