// Stand-in for DOTween (DG.Tweening): the tweens the game calls. They run over the Unity stand-in's frames,
// from the value they find at their first frame to the end value, and call OnComplete when they end.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InOutQuad, InOutSine }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore }

    public class Tweener
    {
        static readonly List<Tweener> running = new List<Tweener>();
        static bool hooked;

        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float elapsed;
        bool started, paused;
        Ease ease = Ease.OutQuad;
        TweenCallback onComplete;

        /// <summary>begin reads the start value at the first frame and gives what sets the value for an eased progress.</summary>
        internal Tweener(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
            if (!hooked) { hooked = true; PlayerLoop.AfterUpdate += UpdateAll; }
            running.Add(this);
        }

        static void UpdateAll(float dt)
        {
            foreach (var t in running.ToArray())
                if (!t.paused && running.Contains(t)) t.Advance(dt);
        }

        void Advance(float dt)
        {
            if (!started) { started = true; apply = begin(); }
            elapsed += dt;
            float p = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            apply(Eased(p));
            if (p >= 1) Complete();
        }

        void Complete()
        {
            running.Remove(this);
            onComplete?.Invoke();
        }

        float Eased(float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InOutQuad: return p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
                case Ease.InOutSine: return -(Mathf.Cos((float)Math.PI * p) - 1) / 2;
                default: return 1 - (1 - p) * (1 - p);
            }
        }

        public Tweener SetEase(Ease e) { ease = e; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public void Pause() => paused = true;
        public void Play() => paused = false;

        public void Kill(bool complete = false)
        {
            if (!running.Contains(this)) return;
            if (complete) { if (!started) apply = begin(); apply(1); Complete(); }
            else running.Remove(this);
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end) =>
            new Tweener(duration, () => { Vector3 from = get(), to = end(from); return p => set(Vector3.LerpUnclamped(from, to, p)); });

        public static Tweener DOMove(this Transform t, Vector3 to, float duration) => Vector(duration, () => t.position, v => t.position = v, _ => to);
        public static Tweener DOMoveY(this Transform t, float to, float duration) => Vector(duration, () => t.position, v => t.position = v, f => new Vector3(f.x, to, f.z));
        public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration) => Vector(duration, () => t.localPosition, v => t.localPosition = v, _ => to);
        public static Tweener DOLocalMoveX(this Transform t, float to, float duration) => Vector(duration, () => t.localPosition, v => t.localPosition = v, f => new Vector3(to, f.y, f.z));
        public static Tweener DOLocalMoveY(this Transform t, float to, float duration) => Vector(duration, () => t.localPosition, v => t.localPosition = v, f => new Vector3(f.x, to, f.z));
        public static Tweener DOScale(this Transform t, Vector3 to, float duration) => Vector(duration, () => t.localScale, v => t.localScale = v, _ => to);
        /// <summary>
        /// Euler angles are lerped as plain numbers here and in DOLocalRotate, so 350 to 10 turns
        /// 340 degrees the long way, unlike DOTween's default RotateMode.Fast, which takes the
        /// short 20.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 to, float duration) => Vector(duration, () => t.eulerAngles, v => t.eulerAngles = v, _ => to);
        public static Tweener DOLocalRotate(this Transform t, Vector3 to, float duration) => Vector(duration, () => t.localEulerAngles, v => t.localEulerAngles = v, _ => to);

        /// <summary>Walks the points in turn, each leg by its share of the whole length.</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode) =>
            new Tweener(duration, () =>
            {
                // pathType and pathMode are ignored: the points are joined by straight legs, so
                // CatmullRom gives corners here, unlike DOTween, which draws a curve through them.
                var points = new List<Vector3> { t.position };
                points.AddRange(path);
                float total = 0;
                for (int i = 1; i < points.Count; i++) total += Vector3.Distance(points[i - 1], points[i]);
                return p =>
                {
                    float left = p * total;
                    for (int i = 1; i < points.Count; i++)
                    {
                        float leg = Vector3.Distance(points[i - 1], points[i]);
                        if (left <= leg || i == points.Count - 1) { t.position = Vector3.Lerp(points[i - 1], points[i], leg > 0 ? left / leg : 1); return; }
                        left -= leg;
                    }
                };
            });

        static Tweener Fade(float duration, Func<Color> get, Action<Color> set, float to) =>
            new Tweener(duration, () => { Color from = get(); return p => { Color c = get(); c.a = from.a + (to - from.a) * p; set(c); }; });

        public static Tweener DOFade(this Graphic g, float to, float duration) => Fade(duration, () => g.color, c => g.color = c, to);
        public static Tweener DOFade(this SpriteRenderer r, float to, float duration) => Fade(duration, () => r.color, c => r.color = c, to);
    }
}
