// Replacement for DOTween (DG.Tweening): the tweens the game uses, moving their value linearly over
// their duration on scaled time; a sequence plays its tweens in turn, then its callback.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Func<Action<float>> begin;
        Action<float> apply;
        internal TweenCallback onComplete;
        internal bool killed;

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // plays dt seconds; returns what is left of dt once done, or -1 while playing
        internal virtual float Play(float dt)
        {
            apply ??= begin();
            elapsed += dt;
            if (elapsed < duration) { apply(elapsed / duration); return -1f; }
            apply(1f);
            onComplete?.Invoke();
            return elapsed - duration;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> tweens = new List<Tween>();
        int playing;

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            tweens.Add(t);
            return this;
        }

        internal override float Play(float dt)
        {
            for (; playing < tweens.Count; playing++)
                if ((dt = tweens[playing].Play(dt)) < 0f) return -1f;
            onComplete?.Invoke();
            return dt;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            var s = new Sequence();
            active.Add(s);
            return s;
        }

        public static bool IsTweening(object targetOrId) => active.Exists(t => t.target == targetOrId);

        internal static Tween To(object target, float duration, Func<Action<float>> begin)
        {
            var t = new Tween { target = target, duration = duration, begin = begin };
            active.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (var t in active.ToArray())
                if (!t.killed && t.Play(dt) >= 0f) active.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here; DOTween with snapping set rounds the moved values to whole
        /// numbers.
        /// </summary>
        public static Tween DOMove(this Transform t, Vector3 end, float duration, bool snapping = false) =>
            DOTween.To(t, duration, () => { var from = t.position; return k => t.position = Vector3.Lerp(from, end, k); });

        public static Tween DOMoveY(this Transform t, float end, float duration, bool snapping = false) =>
            DOTween.To(t, duration, () => { var from = t.position.y; return k => t.position = new Vector3(t.position.x, from + (end - from) * k, t.position.z); });

        public static Tween DOScale(this Transform t, float end, float duration) =>
            DOTween.To(t, duration, () => { var from = t.localScale; return k => t.localScale = Vector3.Lerp(from, new Vector3(end, end, end), k); });

        public static Tween DOColor(this Image image, Color end, float duration) =>
            DOTween.To(image, duration, () => { var from = image.color; return k => image.color = Color.Lerp(from, end, k); });

        /// <summary>
        /// complete is ignored: tweens are only dropped, whereas DOTween with complete set first
        /// jumps them to their end.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            var mine = DOTween.active.FindAll(t => t.target == target);
            foreach (var t in mine) { t.killed = true; DOTween.active.Remove(t); }
            return mine.Count;
        }
    }
}
