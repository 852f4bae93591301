// Stand-in for Unity's physics and camera: Physics.Raycast against enabled BoxColliders (axis-aligned boxes),
// LayerMask names, and a Camera with one plain perspective (60 degrees high) from its transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Physics.Raycast walks every BoxCollider under the roots and narrows one entry and exit range
    /// axis by axis, keeping the nearest hit. An origin inside a box counts as a hit at distance 0,
    /// unlike Unity, which ignores such colliders.
    /// </summary>
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public static class LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string name)
        {
            // An unknown name is added as a new layer here, while Unity returns -1.
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (var root in GameObject.Roots)
                foreach (var box in root.GetComponentsInChildren<BoxCollider>())
                {
                    if (!box.enabled || !box.gameObject.activeInHierarchy || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                    Vector3 c = box.transform.position + box.center, h = box.size / 2;
                    if (Slab(ray.origin.x, ray.direction.x, c.x - h.x, c.x + h.x, Slab(ray.origin.y, ray.direction.y, c.y - h.y, c.y + h.y,
                        Slab(ray.origin.z, ray.direction.z, c.z - h.z, c.z + h.z, (0f, best)))) is (float near, float far) && near <= far)
                    {
                        best = near;
                        hitInfo = new RaycastHit { collider = box, distance = near, point = ray.origin + ray.direction * near };
                    }
                }
            return hitInfo.collider != null;
        }

        static (float, float) Slab(float o, float d, float min, float max, (float near, float far) range)
        {
            if (Math.Abs(d) < 1e-7f) return o < min || o > max ? (1, 0) : range;
            float a = (min - o) / d, b = (max - o) / d;
            return (Math.Max(range.near, Math.Min(a, b)), Math.Min(range.far, Math.Max(a, b)));
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;

        float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;

        /// <summary>x, y in pixels; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
            return transform.position + transform.right * (nx * TanHalf * Aspect * p.z) + transform.up * (ny * TanHalf * p.z) + transform.forward * p.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            float z = Vector3.Dot(d, transform.forward);
            float nx = Vector3.Dot(d, transform.right) / (z * TanHalf * Aspect), ny = Vector3.Dot(d, transform.up) / (z * TanHalf);
            return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, z);
        }
    }
}
