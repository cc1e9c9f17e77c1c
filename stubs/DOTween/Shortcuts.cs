// Stand-in for DOTween's shortcut and settings extensions (DG.Tweening): DOMove, DOScale, DORotate,
// DOAnchorPos, DOFade, DOFillAmount and the Set/On chain, as the callers use them.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    static class Tweens
    {
        internal static Tweener Make<T>(object target, Func<object> getter, Action<object> setter, T endValue, float duration)
        {
            var t = new Tweener { target = target, getter = getter, setter = setter, endValue = endValue, duration = duration };
            object v = endValue;
            if (v is float) { t.lerp = (a, b, x) => Mathf.LerpUnclamped((float)a, (float)b, x); t.add = (a, b) => (float)a + (float)b; t.sub = (a, b) => (float)a - (float)b; }
            else if (v is Vector2) { t.lerp = (a, b, x) => Vector2.LerpUnclamped((Vector2)a, (Vector2)b, x); t.add = (a, b) => (Vector2)a + (Vector2)b; t.sub = (a, b) => (Vector2)a - (Vector2)b; }
            else if (v is Vector3) { t.lerp = (a, b, x) => Vector3.LerpUnclamped((Vector3)a, (Vector3)b, x); t.add = (a, b) => (Vector3)a + (Vector3)b; t.sub = (a, b) => (Vector3)a - (Vector3)b; }
            else if (v is Color) { t.lerp = (a, b, x) => { var c = (Color)a; var d = (Color)b; return new Color(c.r + (d.r - c.r) * x, c.g + (d.g - c.g) * x, c.b + (d.b - c.b) * x, c.a + (d.a - c.a) * x); }; t.add = (a, b) => (Color)a + (Color)b; t.sub = (a, b) => (Color)a - (Color)b; }
            else throw new NotSupportedException("tween of " + typeof(T).Name);
            DOTween.Add(t);
            return t;
        }
        static Color WithAlpha(Color c, float a) { c.a = a; return c; }
        internal static Tweener Fade(object target, Func<Color> get, Action<Color> set, float end, float duration)
        {
            return Make(target, () => get().a, v => set(WithAlpha(get(), (float)v)), end, duration);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping flag is ignored in every position shortcut of this stub; DOTween rounds the
        /// tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 end, float duration, bool snapping = false) { return Tweens.Make(t, () => t.position, v => t.position = (Vector3)v, end, duration); }
        public static Tweener DOMoveX(this Transform t, float end, float duration, bool snapping = false) { return Tweens.Make(t, () => t.position.x, v => { var p = t.position; p.x = (float)v; t.position = p; }, end, duration); }
        public static Tweener DOMoveY(this Transform t, float end, float duration, bool snapping = false) { return Tweens.Make(t, () => t.position.y, v => { var p = t.position; p.y = (float)v; t.position = p; }, end, duration); }
        public static Tweener DOScale(this Transform t, Vector3 end, float duration) { return Tweens.Make(t, () => t.localScale, v => t.localScale = (Vector3)v, end, duration); }
        public static Tweener DOScale(this Transform t, float end, float duration) { return t.DOScale(new Vector3(end, end, end), duration); }
        public static Tweener DOScaleY(this Transform t, float end, float duration) { return Tweens.Make(t, () => t.localScale.y, v => { var s = t.localScale; s.y = (float)v; t.localScale = s; }, end, duration); }
        /// <summary>Tweens the Euler angles; Fast takes the short way round, the other modes the literal angles.</summary>
        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 target = end;
            var tw = Tweens.Make(t, () => t.eulerAngles, v => t.eulerAngles = (Vector3)v, end, duration);
            // WorldAxisAdd and LocalAxisAdd only add the given Euler angles to the current ones,
            // whereas DOTween adds the rotation about the world or the local axes.
            if (mode == RotateMode.Fast)
                tw.getter = () =>
                {
                    var s = t.eulerAngles;
                    for (int i = 0; i < 3; i++) { float d = Mathf.Repeat(target[i] - s[i] + 180, 360) - 180; s[i] = target[i] - d; }
                    return s;
                };
            else if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) tw.relative = true;
            return tw;
        }
    }

    /// <summary>The UI shortcuts (DOTween's uGUI module).</summary>
    public static class ShortcutExtensions46
    {
        /// <summary>
        /// As in the Transform shortcuts, snapping is ignored.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float duration, bool snapping = false) { return Tweens.Make(t, () => t.anchoredPosition, v => t.anchoredPosition = (Vector2)v, end, duration); }
        public static Tweener DOAnchorPosX(this RectTransform t, float end, float duration, bool snapping = false) { return Tweens.Make(t, () => t.anchoredPosition.x, v => t.anchoredPosition = new Vector2((float)v, t.anchoredPosition.y), end, duration); }
        public static Tweener DOAnchorPosY(this RectTransform t, float end, float duration, bool snapping = false) { return Tweens.Make(t, () => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, (float)v), end, duration); }
        public static Tweener DOFade(this CanvasGroup g, float end, float duration) { return Tweens.Make(g, () => g.alpha, v => g.alpha = (float)v, end, duration); }
        public static Tweener DOFade(this Graphic g, float end, float duration) { return Tweens.Fade(g, () => g.color, c => g.color = c, end, duration); }
        public static Tweener DOFillAmount(this Image i, float end, float duration) { return Tweens.Make(i, () => i.fillAmount, v => i.fillAmount = Mathf.Clamp01((float)v), end, duration); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        /// <summary>
        /// Nothing checks whether the tween has already started, whereas DOTween ignores SetLoops
        /// once a tween has started.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { return SetRelative(t, true); }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { if (!(t is Tweener tw && tw.isFrom)) t.relative = isRelative; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.ignoreTimeScale = isIndependentUpdate; return t; }
        /// <summary>
        /// The update type is ignored and every tween moves in the same per-frame update, whereas
        /// DOTween moves Late and Fixed tweens in those updates and Manual ones only through
        /// DOTween.ManualUpdate.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween { t.ignoreTimeScale = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static Tweener From(this Tweener t) { return From(t, false); }
        public static Tweener From(this Tweener t, bool isRelative) { t.MakeFrom(isRelative || t.relative); return t; }
    }
}

namespace DG.Tweening.Plugins.Options { public struct VectorOptions { } public struct FloatOptions { } }
