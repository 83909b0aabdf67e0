// Stand-in for DOTween: tweens of floats, positions, rotations and canvas group alphas that the
// Engine moves each frame (after Update) along their ease, landing exactly on the end value.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // Ordered as in DOTween (Unset, Linear, then In/Out/InOut of each family).
    public enum Ease
    {
        /// <summary>
        /// Only the sine to quint families exist in this stub; DOTween also defines Expo, Circ,
        /// Elastic, Back, Bounce, Flash and custom eases.
        /// </summary>
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint
    }

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Action<float> apply;
        internal bool landed, killed;

        // The eased fraction of the way at a linear fraction t of the duration.
        internal float Eased(float t)
        {
            var e = ease == Ease.Unset ? Ease.OutQuad : ease;
            if (e == Ease.Linear) return t;
            int kind = (int)e - (int)Ease.InSine, shape = kind % 3, power = kind / 3 + 1;
            if (power == 1)
            {
                double a = Math.PI * t;
                return (float)(shape == 0 ? 1 - Math.Cos(a / 2) : shape == 1 ? Math.Sin(a / 2) : (1 - Math.Cos(a)) / 2);
            }
            if (shape == 0) return (float)Math.Pow(t, power);
            if (shape == 1) return 1f - (float)Math.Pow(1 - t, power);
            return t < 0.5f ? 0.5f * (float)Math.Pow(2 * t, power) : 1f - 0.5f * (float)Math.Pow(2 - 2 * t, power);
        }
    }

    public sealed class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.AfterUpdate += Step;
            Engine.OnReset += tweens.Clear;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(setter.Target, getter(), endValue, duration, Mathf.LerpUnclamped, x => setter(x));
        }

        // Stops the target's tweens where they are; returns how many were stopped.
        public static int Kill(object targetOrId)
        {
            // DOTween's Kill also takes a flag to complete the tweens before killing them; this
            // stub only stops them where they are.
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (var t in tweens)
            {
                if (!ReferenceEquals(t.target, targetOrId)) continue;
                t.killed = true;
                n++;
            }
            tweens.RemoveAll(t => t.killed);
            return n;
        }

        internal static Tweener Make<T>(object target, T start, T end, float duration, Func<T, T, float, T> lerp, Action<T> set)
        {
            var tween = new Tweener { target = target, duration = duration };
            tween.apply = k => set(k >= 1f ? end : lerp(start, end, k));
            if (duration <= 0f)
            {
                tween.apply(1f);
                tween.landed = true;
            }
            tweens.Add(tween);
            return tween;
        }

        static void Step()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.killed = true;
                    continue;
                }
                try
                {
                    if (!t.landed)
                    {
                        t.elapsed += Time.deltaTime;
                        t.landed = t.elapsed >= t.duration - 1e-5f;
                        t.apply(t.landed ? 1f : t.Eased(t.elapsed / t.duration));
                    }
                    if (!t.landed || t.killed) continue;
                    t.killed = true;
                    if (t.onComplete != null) t.onComplete();
                }
                catch (Exception e)
                {
                    t.killed = true;
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored in this stub, whereas DOTween rounds the tweened values
        /// to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, target.position, endValue, duration, Vector3.LerpUnclamped, v => target.position = v);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return DOTween.Make(target, target.rotation, endValue, duration, Quaternion.SlerpUnclamped, q => target.rotation = q);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Make(target, target.alpha, endValue, duration, Mathf.LerpUnclamped, a => target.alpha = a);
        }
    }
}
