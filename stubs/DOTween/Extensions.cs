// Stand-in for DOTween's tween setting/control extensions and its Transform shortcuts (outside code, not available here).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        /// <summary>
        /// Real DOTween keeps any object as a tween's target. This stub keeps only a
        /// UnityEngine.Object and stores null for anything else, so such a tween cannot later be
        /// killed through DOTween.Kill with that object.
        /// </summary>
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target as UnityEngine.Object; return t; }

        public static Sequence Append(this Sequence s, Tween t) { s.Add(t); return s; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active && !t.completed) t.playing = true;
            return t;
        }

        public static bool IsPlaying(this Tween t) => t.active && t.playing;

        public static void Kill(this Tween t, bool complete = false) => t.DoKill(complete);
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new TweenerCore<Vector3, Vector3, VectorOptions>(duration, target, () => from = target.localScale,
                e => target.localScale = new Vector3(from.x + (endValue.x - from.x) * e, from.y + (endValue.y - from.y) * e, from.z + (endValue.z - from.z) * e));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => LocalMoveAxis(target, 0, endValue, duration, snapping);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => LocalMoveAxis(target, 1, endValue, duration, snapping);

        static TweenerCore<Vector3, Vector3, VectorOptions> LocalMoveAxis(Transform target, int axis, float endValue, float duration, bool snapping)
        {
            float from = 0;
            return new TweenerCore<Vector3, Vector3, VectorOptions>(duration, target, () => from = axis == 0 ? target.localPosition.x : target.localPosition.y, e =>
            {
                float v = from + (endValue - from) * e;
                if (snapping) v = MathF.Round(v);
                Vector3 p = target.localPosition;
                if (axis == 0) p.x = v; else p.y = v;
                target.localPosition = p;
            });
        }

        // RotateMode.Fast: each euler axis turns the short way (at most 180 degrees).
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default, change = default;
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(duration, target, () =>
            {
                from = target.localEulerAngles;
                change = new Vector3(Shortest(endValue.x - from.x), Shortest(endValue.y - from.y), Shortest(endValue.z - from.z));
            }, e => target.localEulerAngles = new Vector3(from.x + change.x * e, from.y + change.y * e, from.z + change.z * e));
        }

        static float Shortest(float delta)
        {
            delta %= 360f;
            if (delta > 180f) delta -= 360f;
            else if (delta < -180f) delta += 360f;
            return delta;
        }
    }
}
