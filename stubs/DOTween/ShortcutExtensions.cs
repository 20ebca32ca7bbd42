// Stand-in for DOTween's shortcut extensions (DG.Tweening) on transforms, cameras, lights, renderers and UI:
// each tweens its property from its value when the tween starts to the end value. Shakes jitter within
// their strength and end where they began; DOPath passes through its points. Only the shortcuts src/ calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static readonly System.Random s_Jitter = new System.Random(0);

        /// <summary>
        /// complete is ignored. DOTween with complete true first jumps each tween to its end and
        /// calls OnComplete; here they simply stop.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target); }

        /// <summary>
        /// snapping is ignored; DOTween rounds the moved values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, duration, p => endValue);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Move(target, duration, p => new Vector3(endValue, p.y, p.z));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Move(target, duration, p => new Vector3(p.x, endValue, p.z));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return LocalMove(target, duration, p => new Vector3(endValue, p.y, p.z));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return LocalMove(target, duration, p => new Vector3(p.x, endValue, p.z));
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return LocalMove(target, duration, p => new Vector3(p.x, p.y, endValue));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.localScale, v => target.localScale = v, s => endValue);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Vector(target, duration, () => target.eulerAngles, v => target.eulerAngles = v,
                s => mode == RotateMode.WorldAxisAdd ? s + endValue : endValue);
        }

        /// <summary>
        /// Tweens eulerAngles, the world rotation, where DOTween's DOLocalRotate tweens the local
        /// rotation; they agree only under an unrotated parent.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return target.DORotate(endValue, duration);
        }

        /// <summary>
        /// vibrato, randomness and fadeOut are ignored here: the jitter changes every frame and
        /// always fades. In DOTween, vibrato sets how many shakes there are, and fadeOut false
        /// keeps full strength to the end.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return Shake(target, duration, new Vector3(strength, strength, strength), () => target.localPosition, v => target.localPosition = v);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f)
        {
            return Shake(target, duration, strength, () => target.eulerAngles, v => target.eulerAngles = v);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f)
        {
            return Shake(target, duration, strength, () => target.localScale, v => target.localScale = v);
        }

        /// <summary>
        /// pathType and resolution are ignored, so CatmullRom paths, which DOTween curves through
        /// the points, run in straight lines here.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return DOTween.Make(target, duration, () =>
            {
                Vector3[] points = new Vector3[path.Length + 1];
                points[0] = target.position;
                path.CopyTo(points, 1);
                return t =>
                {
                    float scaled = t * path.Length;
                    int segment = Math.Min((int)scaled, path.Length - 1);
                    target.position = Vector3.Lerp(points[segment], points[segment + 1], scaled - segment);
                };
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return Vector(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, s => endValue);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return Vector(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v,
                s => new Vector3(s.x, endValue, 0));
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return Float(target, duration, () => target.fieldOfView, v => target.fieldOfView = v, endValue);
        }

        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f)
        {
            return target.transform.DOShakePosition(duration, strength, vibrato, randomness).SetTarget(target);
        }

        public static Tweener DOShakeRotation(this Camera target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f)
        {
            return target.transform.DOShakeRotation(duration, new Vector3(strength, strength, strength), vibrato, randomness).SetTarget(target);
        }

        public static Tweener DOColor(this Light target, Color endValue, float duration)
        {
            return Colour(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOIntensity(this Light target, float endValue, float duration)
        {
            return Float(target, duration, () => target.intensity, v => target.intensity = v, endValue);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Colour(target, duration, () => target.color, c => target.color = c, endValue);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Float(target, duration, () => target.color.a, v => target.color = new Color(target.color.r, target.color.g, target.color.b, v), endValue);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Float(target, duration, () => target.color.a, v => target.color = new Color(target.color.r, target.color.g, target.color.b, v), endValue);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, duration, () => target.alpha, v => target.alpha = v, endValue);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            return Float(target, duration, () => target.value, v => target.value = v, endValue);
        }

        private static Tweener SetTarget(this Tweener tween, object target)
        {
            tween.target = target;
            return tween;
        }

        private static Tweener Move(Transform target, float duration, Func<Vector3, Vector3> end)
        {
            return Vector(target, duration, () => target.position, v => target.position = v, end);
        }

        private static Tweener LocalMove(Transform target, float duration, Func<Vector3, Vector3> end)
        {
            return Vector(target, duration, () => target.localPosition, v => target.localPosition = v, end);
        }

        private static Tweener Vector(object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            return DOTween.Make(target, duration, () =>
            {
                Vector3 from = get(), to = end(from);
                return t => set(Vector3.Lerp(from, to, t));
            });
        }

        private static Tweener Float(object target, float duration, Func<float> get, Action<float> set, float endValue)
        {
            return DOTween.Make(target, duration, () =>
            {
                float from = get();
                return t => set(Mathf.Lerp(from, endValue, t));
            });
        }

        private static Tweener Colour(object target, float duration, Func<Color> get, Action<Color> set, Color endValue)
        {
            return DOTween.Make(target, duration, () =>
            {
                Color from = get();
                return t => set(Color.Lerp(from, endValue, t));
            });
        }

        private static Tweener Shake(object target, float duration, Vector3 strength, Func<Vector3> get, Action<Vector3> set)
        {
            return DOTween.Make(target, duration, () =>
            {
                Vector3 origin = get();
                return t =>
                {
                    float fade = 1f - t;
                    set(t >= 1f ? origin : origin + new Vector3(Jitter() * strength.x, Jitter() * strength.y, Jitter() * strength.z) * fade);
                };
            });
        }

        private static float Jitter() { return (float)(s_Jitter.NextDouble() * 2.0 - 1.0); }
    }
}
