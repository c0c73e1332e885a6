// Stands in for DOTween (DG.Tweening): tweens and sequences advanced each frame by a hidden updater object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InBack, OutBack }

    public enum AxisConstraint { None }

    public abstract class Tween
    {
        internal const double Epsilon = 1e-5;
        internal object target;
        internal bool isIndependentUpdate;
        /// <summary>
        /// New tweens ease Linear in this stub, unlike DOTween, whose default ease
        /// (DOTween.defaultEaseType) is OutQuad unless changed.
        /// </summary>
        internal Ease ease = Ease.Linear;
        internal double duration;
        internal bool killed;
        private readonly int createdFrame = Time.frameCount;
        private double elapsed;

        protected Tween() => TweenUpdater.Add(this);

        internal void Kill()
        {
            killed = true;
            TweenUpdater.Remove(this);
        }

        /// <summary>Moves the tween to the given time since its start.</summary>
        internal abstract void Goto(double time);

        /// <summary>One frame of a tween run by the updater; true when it has finished.</summary>
        internal bool Advance()
        {
            if (Time.frameCount <= createdFrame)
                return false;
            elapsed += isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
            Goto(elapsed);
            return killed || elapsed + Epsilon >= duration;
        }
    }

    /// <summary>A tween of one value: begin reads the start value and returns the setter for an eased 0..1.</summary>
    public class Tweener : Tween
    {
        private readonly Func<Action<float>> begin;
        private Action<float> apply;
        private bool done;

        internal Tweener(Func<Action<float>> begin, float duration)
        {
            this.begin = begin;
            this.duration = duration;
        }

        internal override void Goto(double time)
        {
            if (done)
                return;
            apply ??= begin();
            done = time + Epsilon >= duration;
            apply(done ? 1f : Evaluate((float)(time / duration)));
        }

        private float Evaluate(float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1f;
            switch (ease)
            {
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: t -= 1f; return 1f + c3 * t * t * t + c1 * t * t;
                default: return t;
            }
        }
    }

    public class Sequence : Tween
    {
        private readonly List<(double start, Tween tween, TweenCallback callback)> items = new();
        private int next;

        public Sequence Append(Tween t)
        {
            TweenUpdater.Remove(t);
            items.Add((duration, t, null));
            duration += t.duration;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add((duration, null, callback));
            return this;
        }

        internal override void Goto(double time)
        {
            // Items before `next` are done; a running tween stays at `next` until its end.
            for (int i = next; i < items.Count && !killed && items[i].start <= time + Epsilon; i++)
            {
                var (start, tween, callback) = items[i];
                if (tween != null)
                {
                    tween.Goto(time - start);
                    if (time - start + Epsilon < tween.duration)
                        return;
                }
                else
                {
                    try { callback(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                next = i + 1;
            }
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(() =>
            {
                float from = getter();
                return e => setter(from * (1f - e) + endValue * e);
            }, duration);
        }

        public static int Kill(object target) => TweenUpdater.Kill(target);
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var seq = new Sequence { duration = delay };
            return seq.AppendCallback(callback).SetUpdate(ignoreTimeScale);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target) => TweenUpdater.Kill(target);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(() =>
            {
                Vector3 from = target.localScale;
                return e => target.localScale = from * (1f - e) + endValue * e;
            }, duration).SetTarget(target);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return DOTween.To(() => target.anchoredPosition.y,
                y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration).SetTarget(target);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration).SetTarget(target);
        }

        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint)
        {
            return new Tweener(() =>
            {
                Quaternion from = target.rotation, to = Quaternion.LookRotation(towards - target.position);
                return e => target.rotation = Quaternion.Slerp(from, to, e);
            }, duration).SetTarget(target);
        }
    }

    /// <summary>The hidden object whose Update runs the tweens; a scene load ends it and them.</summary>
    internal class TweenUpdater : MonoBehaviour
    {
        private static TweenUpdater instance;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (!instance)
                instance = new GameObject("[DOTween]").AddComponent<TweenUpdater>();
            instance.tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            if (instance)
                instance.tweens.Remove(t);
        }

        internal static int Kill(object target)
        {
            if (!instance)
                return 0;
            var found = instance.tweens.FindAll(t => Equals(t.target, target));
            found.ForEach(t => t.Kill());
            return found.Count;
        }

        private void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed)
                    continue;
                try
                {
                    if (t.Advance())
                        tweens.Remove(t);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    tweens.Remove(t);
                }
            }
        }
    }
}
