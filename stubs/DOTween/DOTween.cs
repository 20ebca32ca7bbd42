// Stand-in for the DOTween tweening library (namespace DG.Tweening): tweens that move their values once a
// frame in game time, with delays, loops, ids, callbacks and kills. Eases all run linear here.
// Only the members that src/ calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad, InBack, OutBack, OutBounce, OutElastic }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { Fast, WorldAxisAdd }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Full3D }

    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public abstract class Tween
    {
        internal object target, id;
        internal float delay, duration, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal bool unscaled, started, killed;
        internal TweenCallback onUpdate, onComplete;
        internal Func<Action<float>> begin;
        private Action<float> m_Apply;

        internal void Advance(float dt)
        {
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f) return;
                dt = -delay;
                delay = 0f;
            }
            if (!started)
            {
                started = true;
                m_Apply = begin();
            }
            elapsed += dt;
            while (elapsed >= duration)
            {
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops)
                {
                    Apply(1f);
                    killed = true;
                    DOTween.Call(onUpdate);
                    DOTween.Call(onComplete);
                    return;
                }
                if (duration <= 0f) break;
                elapsed -= duration;
            }
            Apply(duration <= 0f ? 1f : elapsed / duration);
            DOTween.Call(onUpdate);
        }

        private void Apply(float t)
        {
            bool backwards = loopType == LoopType.Yoyo && loopsDone % 2 == 1;
            m_Apply(backwards ? 1f - t : t);
        }
    }

    public sealed class Tweener : Tween { }

    public static class DOTween
    {
        private static List<Tween> s_Tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(null, duration, () =>
            {
                float from = getter();
                return t => setter(Mathf.Lerp(from, endValue, t));
            });
        }

        /// <summary>Stops, without completing, every tween with that target or id.</summary>
        public static int Kill(object targetOrId)
        {
            int count = 0;
            foreach (Tween tween in s_Tweens)
            {
                if (tween.killed || !(Equals(tween.target, targetOrId) || Equals(tween.id, targetOrId))) continue;
                tween.killed = true;
                count++;
            }
            return count;
        }

        internal static Tweener Make(object target, float duration, Func<Action<float>> begin)
        {
            Tweener tween = new Tweener { target = target, duration = duration, begin = begin };
            s_Tweens.Add(tween);
            return tween;
        }

        internal static void Update()
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.killed) continue;
                if (tween.target is UnityEngine.Object o && o == null)
                {
                    tween.killed = true;
                    continue;
                }
                try
                {
                    tween.Advance(tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    tween.killed = true;
                    UnityEngine.Debug.LogException(e);
                }
            }
            s_Tweens.RemoveAll(t => t.killed);
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }

        internal static void Clear() { s_Tweens = new List<Tween>(); }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Ease and overshoot are ignored here. In DOTween they shape the curve, and tweens with no
        /// SetEase use its default OutQuad rather than linear.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot = 0f) where T : Tween { return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    /// <summary>The component of DOTween's visual editor that holds a path; nothing here reads it.</summary>
    public class DOTweenPath : MonoBehaviour { }
}
