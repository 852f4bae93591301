// Stand-in for Unity's rendering parts: Animator (keeps its parameters), ParticleSystem, TrailRenderer, renderers,
// materials, Canvas, AnimationCurve. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void SetTrigger(string name) => parameters[name] = true;
        public void Rebind() => parameters.Clear();

        internal override Component CopyFor(GameObject go) => new Animator().Attached(go);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets isPlaying in this stub; Unity's ParticleSystem also starts emitting
        /// particles.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Clear does nothing in this stub, unlike Unity, where it removes every point of the
        /// trail.
        /// </summary>
        public void Clear() { }
    }

    public class Material : Object { }

    public class Canvas : Behaviour { }

    public class AnimationCurve
    {
        readonly float t0, v0, t1, v1;
        readonly bool ease;

        AnimationCurve(float t0, float v0, float t1, float v1, bool ease) { this.t0 = t0; this.v0 = v0; this.t1 = t1; this.v1 = v1; this.ease = ease; }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) => new AnimationCurve(timeStart, valueStart, timeEnd, valueEnd, true);

        public float Evaluate(float time)
        {
            float t = Mathf.Clamp01((time - t0) / (t1 - t0));
            if (ease) t = t * t * (3 - 2 * t);
            return v0 + (v1 - v0) * t;
        }
    }

    internal static class ComponentCopy
    {
        internal static T Attached<T>(this T c, GameObject go) where T : Component { c.Attach(go); return c; }
    }
}
