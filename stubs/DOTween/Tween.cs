// Stand-in for DOTween's Tween, Tweener, TweenerCore and Sequence (outside code, not available here).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public TweenCallback onComplete;

        internal float duration, elapsed;
        internal Ease ease;
        internal bool autoKill = true, active = true, playing = true, started, completed;
        internal Sequence owner;
        internal UnityEngine.Object target;

        internal Tween(float duration, Ease ease)
        {
            this.duration = float.IsNaN(duration) || duration < 0 ? 0 : duration;
            this.ease = ease;
        }

        internal abstract bool Startup();
        internal abstract void Apply(float progress);

        internal bool TargetGone => target is not null && target == null;

        // One frame of a tween that is not inside a sequence.
        internal void Advance(float dt)
        {
            if (!active || !playing) return;
            if (TargetGone) { DoKill(false); return; }
            try
            {
                if (!started)
                {
                    started = true;
                    if (!Startup()) { DoKill(false); return; }
                }
                Goto(elapsed + dt);
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: a tween stopped after an error in its target or setter: " + e);
                DoKill(false);
            }
        }

        // Moves to the given time (clamped to the duration); on reaching the end completes once.
        internal void Goto(float time)
        {
            elapsed = Math.Min(Math.Max(time, 0f), duration);
            Apply(duration > 0 ? elapsed / duration : 1f);
            if (elapsed < duration || completed) return;
            completed = true;
            playing = false;
            Fire(onComplete);
            if (autoKill && owner == null) DoKill(false);
        }

        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (complete && !completed)
            {
                if (!started) { started = true; Startup(); }
                Goto(duration);
                if (!active) return;
            }
            active = false;
            playing = false;
            TweenManager.Remove(this);
            OnKilled();
        }

        internal virtual void OnKilled() { }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogWarning("DOTween: an error inside a tween callback was caught: " + e); }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InOutBack:
                    {
                        const float s2 = s * 1.525f;
                        t *= 2f;
                        if (t < 1f) return 0.5f * (t * t * ((s2 + 1f) * t - s2));
                        t -= 2f;
                        return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
                    }
                // Eases not listed here run linear in this stub, while DOTween computes each of
                // its eases.
                default: return t;
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Action start;
        readonly Action<float> apply;

        // start reads the start value (at the first update, after any delay); apply sets the eased value.
        internal Tweener(float duration, UnityEngine.Object target, Action start, Action<float> apply) : base(duration, Ease.OutQuad)
        {
            this.target = target;
            this.start = start;
            this.apply = apply;
            TweenManager.Add(this);
        }

        internal override bool Startup() { start?.Invoke(); return true; }

        internal override void Apply(float progress)
        {
            if (!TargetGone) apply(Evaluate(ease, progress));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();

        internal Sequence() : base(0, Ease.Linear) { TweenManager.Add(this); }

        internal void Add(Tween t)
        {
            // Like DOTween: a started, killed or nested sequence, or a tween already running or nested, is not joined.
            if (!active || started || owner != null || t == null || !t.active || t.started || t.owner != null || t == this) return;
            t.owner = this;
            TweenManager.Remove(t);
            items.Add((duration, t));
            duration += t.duration;
        }

        internal override bool Startup() => items.Count > 0;

        internal override void Apply(float progress)
        {
            float position = Evaluate(ease, progress) * duration;
            foreach (var (at, t) in items)
            {
                if (!t.active || (position < at && !t.started) || t.TargetGone) continue;
                if (!t.started) { t.started = true; t.Startup(); }
                t.Goto(position - at);
            }
        }

        internal override void OnKilled()
        {
            foreach (var (_, t) in items) { t.active = false; t.playing = false; }
        }
    }
}

namespace DG.Tweening.Core
{
    public sealed class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore(float duration, UnityEngine.Object target, Action start, Action<float> apply) : base(duration, target, start, apply) { }
    }
}
