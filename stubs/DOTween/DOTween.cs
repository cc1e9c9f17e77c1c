// Stand-in for DOTween (DG.Tweening): tweens and sequences that really run on the engine stand-in's
// clock (Engine.OnFrame), with delays, eases, From, SetRelative, loops (Restart, Yoyo, Incremental),
// callbacks and Kill, as the game's callers use them. A tween whose target is destroyed is killed
// quietly, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T value);
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart,
        InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic,
        InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }
    public interface IDOTweenInit { }

    /// <summary>
    /// The stub offers only Init, Sequence and To, whereas DOTween also has static calls such as
    /// Kill, KillAll and Clear and a global timeScale.
    /// </summary>
    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        public static Ease defaultEaseType = Ease.OutQuad;

        internal static void Add(Tween t)
        {
            EnsureHooked();
            active.Add(t);
        }
        static void Update()
        {
            foreach (var t in active.ToArray())
            {
                if (t.killed || t.owner != null) { active.Remove(t); continue; }
                t.Advance(t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
            }
        }
        /// <summary>Re-hooks the update after the engine stand-in is reset.</summary>
        internal static void EnsureHooked() { if (!Engine.HasFrameHook(Update)) { active.Clear(); Engine.OnFrame += Update; } }
        /// <summary>Host side: whether a tween that ends (no endless loop) is still running.</summary>
        public static bool AnyFiniteTweenRunning() { return active.Any(t => !t.killed && !t.completed && t.owner == null && t.loops >= 0); }
        /// <summary>
        /// All three arguments are ignored and null is returned, whereas DOTween applies the
        /// settings and returns its instance so that further settings can be chained on it.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { EnsureHooked(); return null; }
        public static Sequence Sequence() { EnsureHooked(); var s = new Sequence(); Add(s); return s; }
        /// <summary>
        /// Only float, Vector2, Vector3 and Color end values work in this stub, since Tweens.Make
        /// throws NotSupportedException for any other type; DOTween's To also tweens types such as
        /// int, string and Quaternion.
        /// </summary>
        public static Tweener To<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration)
        {
            return Tweens.Make(null, () => getter(), v => setter((T)v), endValue, duration);
        }
    }

    public abstract class Tween
    {
        internal object target;
        internal Sequence owner;
        internal bool killed, started, completed, ignoreTimeScale, relative, isFrom, isPaused;
        internal float delay, duration, elapsed, delayElapsed;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = DOTween.defaultEaseType;
        internal AnimationCurve curve;
        internal TweenCallback onComplete, onKill;
        public bool autoKill = true;

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
        internal bool TargetGone { get { return target is UnityEngine.Object o && !o; } }

        internal abstract void Startup();
        /// <summary>Sets the value for position t (0..1, eased) of loop number loop.</summary>
        internal abstract void Apply(float t, int loop);

        internal float Eased(float t)
        {
            if (curve != null) return curve.Evaluate(t);
            return Easing.Evaluate(ease, t);
        }

        /// <summary>Moves the tween on by dt seconds (delay first).</summary>
        internal void Advance(float dt)
        {
            if (killed || isPaused || completed) return;
            if (TargetGone) { Kill(false); return; }
            if (delayElapsed < delay) { delayElapsed += dt; if (delayElapsed < delay) return; dt = delayElapsed - delay; }
            if (!started) { started = true; Startup(); }
            elapsed += dt;
            Goto(elapsed);
            if (loops >= 0 && elapsed >= FullDuration) Finish();
        }

        internal void Goto(float time)
        {
            if (!started) { started = true; Startup(); }
            if (TargetGone) return;
            if (duration <= 0) { Apply(1, Math.Max(0, loops - 1)); return; }
            int loop = (int)Math.Floor(time / duration);
            float local = time - loop * duration;
            if (loops >= 0 && loop >= loops) { loop = loops - 1; local = duration; }
            float t = local / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            Apply(Eased(Mathf.Clamp01(t)), loop);
        }

        internal void Finish()
        {
            if (completed) return;
            completed = true;
            if (!started) { started = true; Startup(); }
            Goto(FullDuration);
            Engine.Run(() => onComplete?.Invoke());
            if (autoKill && owner == null) Kill(false);
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && !completed) { completed = true; Goto(loops < 0 ? duration : FullDuration); Engine.Run(() => onComplete?.Invoke()); }
            killed = true;
            Engine.Run(() => onKill?.Invoke());
        }
        public void Kill() { Kill(false); }
        public float Duration(bool includeLoops = true) { return includeLoops ? (loops < 0 ? float.PositiveInfinity : duration * loops) : duration; }
        public void Complete() { if (!killed) Finish(); }
        /// <summary>
        /// Pause and Play return nothing in this stub; DOTween's Pause and Play return the tween so
        /// that calls can be chained.
        /// </summary>
        public void Pause() { isPaused = true; }
        public void Play() { isPaused = false; }
    }

    /// <summary>A tween of one value from its start (read when the tween starts) to its end.</summary>
    public class Tweener : Tween
    {
        internal Func<object> getter;
        internal Action<object> setter;
        internal object startValue, endValue;
        internal Func<object, object, float, object> lerp;
        internal Func<object, object, object> add;
        internal Func<object, object, object> sub;

        internal override void Startup()
        {
            if (isFrom) return;
            startValue = getter();
            if (relative) endValue = add(startValue, endValue);
        }
        internal override void Apply(float t, int loop)
        {
            object from = startValue, to = endValue;
            if (loopType == LoopType.Incremental && loop > 0)
            {
                var diff = sub(endValue, startValue);
                for (int i = 0; i < loop; i++) { from = add(from, diff); to = add(to, diff); }
            }
            setter(lerp(from, to, t));
        }
        /// <summary>From: the tween runs from the given value to the current one, and jumps to the given value now.</summary>
        internal void MakeFrom(bool isRelative)
        {
            var current = getter();
            startValue = isRelative ? add(current, endValue) : endValue;
            endValue = current;
            isFrom = true;
            if (!TargetGone) setter(startValue);
        }
    }

    /// <summary>
    /// Only Append, Join, Insert, AppendInterval and AppendCallback are offered; DOTween's Sequence
    /// also has Prepend, PrependInterval, PrependCallback and InsertCallback.
    /// </summary>
    public sealed class Sequence : Tween
    {
        sealed class Item { public float at; public Tween tween; public TweenCallback callback; }
        readonly List<Item> items = new List<Item>();
        float lastAppendAt;
        float lastTime;
        /// <summary>A sequence's own timeline is linear; only its tweens have eases.</summary>
        internal Sequence() { ease = Ease.Linear; }

        internal override void Startup() { }
        void Adopt(Tween t)
        {
            t.owner = this;
            DOTween.active.Remove(t);
        }
        void Grow(float end) { if (end > duration) duration = end; }
        public Sequence Append(Tween t)
        {
            Adopt(t); lastAppendAt = duration;
            items.Add(new Item { at = duration, tween = t });
            Grow(lastAppendAt + t.delay + t.FullDuration);
            return this;
        }
        public Sequence Join(Tween t)
        {
            Adopt(t);
            items.Add(new Item { at = lastAppendAt, tween = t });
            Grow(lastAppendAt + t.delay + t.FullDuration);
            return this;
        }
        public Sequence Insert(float at, Tween t)
        {
            Adopt(t);
            items.Add(new Item { at = at, tween = t });
            Grow(at + t.delay + t.FullDuration);
            return this;
        }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) { items.Add(new Item { at = duration, callback = callback }); return this; }

        internal override void Apply(float t, int loop)
        {
            float time = t * duration;
            bool forward = time >= lastTime;
            foreach (var item in items.ToArray())
            {
                if (killed) return;
                if (item.callback != null)
                {
                    bool crossed = forward ? (item.at > lastTime || (lastTime == 0 && item.at == 0 && !firedAtZero)) && item.at <= time : false;
                    if (crossed) { if (item.at == 0) firedAtZero = true; Engine.Run(() => item.callback()); }
                    continue;
                }
                var tw = item.tween;
                if (tw.killed) continue;
                float local = time - item.at - tw.delay;
                if (local < 0 && !tw.started) continue;
                if (!tw.started) { tw.started = true; tw.Startup(); }
                float full = tw.FullDuration;
                float clamped = Math.Max(0, Math.Min(local, full));
                tw.Goto(clamped);
                if (forward && local >= full && !tw.completed) { tw.completed = true; Engine.Run(() => tw.onComplete?.Invoke()); }
            }
            lastTime = time;
            if (time <= 0) firedAtZero = false;
        }
        bool firedAtZero;
    }

    static class Easing
    {
        const float c1 = 1.70158f, c3 = c1 + 1, c2 = c1 * 1.525f;
        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.Unset: case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - Mathf.Pow(-2 * t + 2, 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - Mathf.Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 3) / 2;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: return 1 - Mathf.Pow(1 - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 4) / 2;
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: return 1 - Mathf.Pow(1 - t, 5);
                case Ease.InOutQuint: return t < 0.5f ? 16 * t * t * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 5) / 2;
                case Ease.InExpo: return t == 0 ? 0 : Mathf.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t == 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
                case Ease.InOutExpo: return t == 0 ? 0 : t == 1 ? 1 : t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : (2 - Mathf.Pow(2, -20 * t + 10)) / 2;
                case Ease.InCirc: return 1 - Mathf.Sqrt(1 - t * t);
                case Ease.OutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc: return t < 0.5f ? (1 - Mathf.Sqrt(1 - 4 * t * t)) / 2 : (Mathf.Sqrt(1 - Mathf.Pow(-2 * t + 2, 2)) + 1) / 2;
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1 + c3 * Mathf.Pow(t - 1, 3) + c1 * Mathf.Pow(t - 1, 2);
                case Ease.InOutBack: return t < 0.5f ? Mathf.Pow(2 * t, 2) * ((c2 + 1) * 2 * t - c2) / 2 : (Mathf.Pow(2 * t - 2, 2) * ((c2 + 1) * (t * 2 - 2) + c2) + 2) / 2;
                case Ease.InElastic: return t == 0 ? 0 : t == 1 ? 1 : -Mathf.Pow(2, 10 * t - 10) * Mathf.Sin((t * 10 - 10.75f) * (2 * Mathf.PI / 3));
                case Ease.OutElastic: return t == 0 ? 0 : t == 1 ? 1 : Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * (2 * Mathf.PI / 3)) + 1;
                case Ease.InOutElastic: return t < 0.5f ? 0.5f * Evaluate(Ease.InElastic, 2 * t) : 0.5f + 0.5f * Evaluate(Ease.OutElastic, 2 * t - 1);
                case Ease.InBounce: return 1 - Evaluate(Ease.OutBounce, 1 - t);
                case Ease.OutBounce:
                    const float n1 = 7.5625f, d1 = 2.75f;
                    if (t < 1 / d1) return n1 * t * t;
                    if (t < 2 / d1) { t -= 1.5f / d1; return n1 * t * t + 0.75f; }
                    if (t < 2.5 / d1) { t -= 2.25f / d1; return n1 * t * t + 0.9375f; }
                    t -= 2.625f / d1; return n1 * t * t + 0.984375f;
                case Ease.InOutBounce: return t < 0.5f ? (1 - Evaluate(Ease.OutBounce, 1 - 2 * t)) / 2 : (1 + Evaluate(Ease.OutBounce, 2 * t - 1)) / 2;
                case Ease.INTERNAL_Zero: return 1;
                // Flash, InFlash, OutFlash and InOutFlash fall through to this linear default,
                // while DOTween gives them flashing curves.
                default: return t;
            }
        }
    }
}
