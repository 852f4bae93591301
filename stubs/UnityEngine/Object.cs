// Stand-in for Unity's GameObject, Object and Component: a hierarchy of named objects with their components.
// Blank placeholders: a GetComponent<T>() that finds none adds one, as the Unity prefab would have held it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Objects register as scene roots when made, and activation, destruction and component changes
    /// reach MonoBehaviours at once, with no frame in between.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Only a GameObject original is handled here, unlike Unity, which also clones the object
        /// holding a component and returns the copied component.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return GameObject.Clone(original as GameObject, parent) as T;
        }

        public static void Destroy(Object obj)
        {
            // Destruction happens at once here, while Unity waits until the end of the current
            // frame.
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
        }

        /// <summary>
        /// Gives the bare name, while Unity's ToString appends the type in parentheses.
        /// </summary>
        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        bool inScene = true;

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && inScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, while Unity gives a plain Transform to
            // objects not made for UI.
            transform = new RectTransform();
            transform.Attach(this);
            components.Add(transform);
            roots.Add(this);
        }

        /// <summary>A prefab as Resources gives it: outside the scene, so nothing of it runs.</summary>
        internal static GameObject CreateTemplate(string name)
        {
            var go = new GameObject(name);
            roots.Remove(go);
            go.inScene = false;
            return go;
        }

        /// <summary>The scene's root objects, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> Roots => roots;

        public static GameObject Find(string name)
        {
            foreach (var root in roots.ToArray())
            {
                var found = FindIn(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject FindIn(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.transform)
            {
                var found = FindIn(child.gameObject, name);
                if (found != null) return found;
            }
            return null;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c)) return c;
            return type.IsAbstract ? null : AddComponent(type);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (c is MonoBehaviour mb) mb.Added();
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb) mb.Removed();
            components.Remove(c);
        }

        /// <summary>
        /// Components on inactive objects are collected too, while Unity's call without arguments
        /// leaves them out.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list) where T : Component
        {
            list.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform) Collect(child.gameObject, list);
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) ActiveChanged(activeInHierarchy);
        }

        internal void ActiveChanged(bool nowActive)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && mb.gameObject == this) mb.ActiveChanged(nowActive);
            foreach (Transform child in transform)
                if (child.gameObject.active) child.gameObject.ActiveChanged(nowActive);
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToArray())
                found |= c.CallIfPresent(methodName, value);
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        internal void DestroyNow()
        {
            foreach (Transform child in transform) child.gameObject.DestroyNow();
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray()) mb.Removed();
            transform.SetParent(null);
            roots.Remove(this);
            inScene = false;
        }

        /// <summary>Copies the hierarchy with the built-in components; the game's own scripts are not copied.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = CopyTree(original, original.name + "(Clone)");
            copy.transform.SetParent(parent, false);
            return copy;
        }

        static GameObject CopyTree(GameObject original, string name)
        {
            var copy = new GameObject(name) { tag = original.tag, layer = original.layer, active = original.active };
            roots.Remove(copy);
            copy.transform.CopyFrom(original.transform);
            foreach (var c in original.components)
                if (!(c is MonoBehaviour) && !(c is Transform))
                {
                    var cc = c.CopyFor(copy);
                    copy.components.Add(cc);
                }
            foreach (Transform child in original.transform)
                CopyTree(child.gameObject, child.gameObject.name).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        internal void Attach(GameObject go) { gameObject = go; }

        internal virtual Component CopyFor(GameObject go)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = go;
            return copy;
        }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                EnabledChanged();
            }
        }

        internal virtual void EnabledChanged() { }
    }
}
