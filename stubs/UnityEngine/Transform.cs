// Stand-in for Unity's Transform and RectTransform. A world position is the parent's position plus the
// local one; rotation and scale are kept per object. Find(path) makes a missing child, as a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public Vector3 position
        {
            // The world position here is the parent's position plus the local one, with no parent
            // rotation or scale, unlike Unity, which applies both.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 eulerAngles
        {
            // Returns the local angles alone, while Unity's eulerAngles includes the parents'
            // rotations.
            get => localEulerAngles;
            set => localEulerAngles = value;
        }

        /// <summary>Unity's rotation order: z, then x, then y.</summary>
        Vector3 Rotate(Vector3 v)
        {
            Vector3 e = localEulerAngles * Mathf.Deg2Rad;
            float cz = Mathf.Cos(e.z), sz = Mathf.Sin(e.z), cx = Mathf.Cos(e.x), sx = Mathf.Sin(e.x), cy = Mathf.Cos(e.y), sy = Mathf.Sin(e.y);
            v = new Vector3(v.x * cz - v.y * sz, v.x * sz + v.y * cz, v.z);
            v = new Vector3(v.x, v.y * cx - v.z * sx, v.y * sx + v.z * cx);
            return new Vector3(v.x * cy + v.z * sy, v.y, -v.x * sy + v.z * cy);
        }

        public Vector3 forward
        {
            get => Rotate(Vector3.forward);
            set
            {
                if (value.magnitude < 1e-5f) return;
                Vector3 d = value.normalized;
                localEulerAngles = new Vector3((float)-Math.Asin(d.y) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
            }
        }

        public Vector3 up
        {
            get => Rotate(Vector3.up);
            set
            {
                Vector3 d = value.normalized;
                localEulerAngles = new Vector3((float)Math.Atan2(d.z, d.y) * Mathf.Rad2Deg, 0, (float)-Math.Asin(Mathf.Clamp(d.x, -1, 1)) * Mathf.Rad2Deg);
            }
        }

        public Vector3 right => Rotate(Vector3.right);

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else GameObject.roots.Remove(gameObject);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else if (!GameObject.roots.Contains(gameObject)) GameObject.roots.Add(gameObject);
            if (worldPositionStays) position = world;
            if (wasActive != gameObject.activeInHierarchy) gameObject.ActiveChanged(!wasActive);
        }

        /// <summary>A child may be given by a path; a missing one is made, blank.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.children.Find(c => c.gameObject.name == part);
                if (next == null)
                {
                    var go = new GameObject(part);
                    go.transform.SetParent(t, false);
                    next = go.transform;
                }
                t = next;
            }
            return t;
        }

        public Transform GetChild(int index)
        {
            while (children.Count <= index) Find("Child" + children.Count);
            return children[index];
        }

        /// <summary>
        /// Adds p to the position without rotation or scale, unlike Unity's TransformPoint.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + p;

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        internal void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localEulerAngles = t.localEulerAngles;
            localScale = t.localScale;
            if (this is RectTransform rt && t is RectTransform other) rt.sizeDelta = other.sizeDelta;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
