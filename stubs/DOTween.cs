/*
 * Stand-in for DOTween (DG.Tweening): tweens run over time in the frame loop (StandIn.Engine) and
 * call OnComplete when they reach their end value; a Sequence plays appended and inserted tweens on
 * its own time line. A tween whose target is destroyed is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only OutQuad and OutBack exist in this stub, while DOTween offers many more eases.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        OutBack
    }

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal bool begun;
        internal bool done;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;

        internal abstract bool Alive { get; }
        internal abstract void Apply(float time);

        /// <summary>Puts the tween at the given time from its start; true once it has ended.</summary>
        internal bool Goto(float time)
        {
            if (done) return true;
            Apply(time);
            if (time < duration) return false;
            done = true;
            if (onComplete != null) onComplete();
            return true;
        }
    }

    public class Tweener : Tween
    {
        readonly Object target;
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        readonly Vector3 end;
        Vector3 start;

        internal Tweener(Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            this.target = target;
            this.get = get;
            this.set = set;
            this.end = end;
            this.duration = duration;
            DOTween.running.Add(this);
        }

        internal override bool Alive { get { return target; } }

        internal override void Apply(float time)
        {
            if (!begun)
            {
                begun = true;
                start = get();
            }
            float p = duration > 0 ? Math.Min(time / duration, 1) : 1;
            set(start + (end - start) * Eased(p));
        }

        float Eased(float p)
        {
            switch (ease)
            {
                case Ease.OutBack:
                    const float s = 1.70158f;
                    float q = p - 1;
                    return q * q * ((s + 1) * q + s) + 1;
                default: return p * (2 - p);
            }
        }
    }

    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

        internal override bool Alive { get { return items.All(i => i.Value.Alive); } }

        public Sequence Append(Tween t) { return Insert(duration, t); }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.running.Remove(t);
            items.Add(new KeyValuePair<float, Tween>(atPosition, t));
            duration = Math.Max(duration, atPosition + t.duration);
            return this;
        }

        internal override void Apply(float time)
        {
            foreach (var item in items.ToList())
            {
                if (time >= item.Key) item.Value.Goto(time - item.Key);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();

        public static Sequence Sequence()
        {
            var s = new Sequence();
            running.Add(s);
            return s;
        }

        /// <summary>Called by the frame loop.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (Tween t in running.ToList())
            {
                t.elapsed += deltaTime;
                if (!t.Alive || t.Goto(t.elapsed)) running.Remove(t);
            }
        }

        internal static void Clear()
        {
            running.Clear();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(target.color.a, 0, 0), v => target.color = new Color(target.color.r, target.color.g, target.color.b, v.x), new Vector3(endValue, 0, 0), duration);
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this Image target, float endValue, float duration) { return Fade(target, endValue, duration); }

        public static Tweener DOFade(this Text target, float endValue, float duration) { return Fade(target, endValue, duration); }

        static Tweener Fade(Graphic target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(target.color.a, 0, 0), v => target.color = new Color(target.color.r, target.color.g, target.color.b, v.x), new Vector3(endValue, 0, 0), duration);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
        }
    }
}
