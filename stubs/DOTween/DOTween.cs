// Stand-in for DOTween's static entry point, its tween manager and its hidden per-frame driver (outside code, not available here).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return new TweenerCore<float, float, FloatOptions>(duration, null, () => from = getter(), e => setter(from + (endValue - from) * e));
        }

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return new TweenerCore<int, int, NoOptions>(duration, null, () => from = getter(), e => setter((int)Math.Round(from + (endValue - from) * (double)e)));
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new TweenerCore<float, float, FloatOptions>(duration, null, null, e => setter(startValue + (endValue - startValue) * e));
        }

        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            float from = 0;
            return new TweenerCore<Color, Color, ColorOptions>(duration, null, () => from = getter().a, e =>
            {
                Color c = getter();
                c.a = from + (endValue - from) * e;
                setter(c);
            });
        }

        public static Sequence Sequence() => new Sequence();

        // Kills the running tweens whose target is the given object; returns how many.
        public static int Kill(object target, bool complete = false) => TweenManager.Kill(target, complete);
    }

    // Keeps the running top-level tweens and advances them once a frame.
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        internal static void Add(Tween t)
        {
            if (driver is null || driver == null || driver.gameObject == null)
            {
                // A destroyed driver means the engine world was reset: tweens of the old world end quietly.
                if (driver is not null) Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        internal static int Kill(object target, bool complete)
        {
            // Real DOTween.Kill matches a tween by its id or its target. This stub has no ids and
            // matches only the target, by reference. An object that SetTarget turned into a null
            // target therefore never matches, and the call returns 0.
            var hit = tweens.FindAll(t => t.target is not null && ReferenceEquals(t.target, target));
            foreach (var t in hit) t.DoKill(complete);
            return hit.Count;
        }

        static void Clear()
        {
            foreach (var t in tweens) { t.active = false; t.playing = false; }
            tweens.Clear();
        }

        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToArray()) t.Advance(dt);
        }
    }

    public sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() => TweenManager.Update(Time.deltaTime);
    }
}
