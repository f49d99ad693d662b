// Stand-in for DOTween's shortcut, UI-module, control and settings extension methods (tween replacement run headless by host/).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return V3(t, () => t.localPosition, v => { var p = t.localPosition; p.y = v.y; t.localPosition = p; },
                new Vector3(0, endValue, 0), duration, snapping);
        }

        /// <summary>FastBeyond360 (the only mode here): the full euler difference.</summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 s = default, e = endValue;
            var tw = TweenManager.Add(new Tweener(), t, duration);
            tw.startup = () => s = t.localEulerAngles;
            tw.setter = p => t.localEulerAngles = s + (e - s) * p;
            return tw;
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return V3(t, () => t.localScale, v => t.localScale = v, endValue, duration, false);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return V3(t, () => t.localScale, v => { var s = t.localScale; s.y = v.y; t.localScale = s; },
                new Vector3(0, endValue, 0), duration, false);
        }

        /// <summary>Shakes localPosition around its start (decaying) and ends back at it.</summary>
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            return Punch(t, () => t.localPosition, v => t.localPosition = v, punch, duration, vibrato, elasticity, snapping);
        }

        /// <summary>Pulses localScale around its start (decaying) and ends back at it.</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Punch(t, () => t.localScale, v => t.localScale = v, punch, duration, vibrato, elasticity, false);
        }

        internal static Tweener V3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration, bool snapping)
        {
            Vector3 s = default, e = endValue;
            var tw = TweenManager.Add(new Tweener(), target, duration);
            tw.startup = () => s = get();
            tw.setter = p =>
            {
                Vector3 v = s + (e - s) * p;
                set(snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v);
            };
            return tw;
        }

        internal static Tweener Punch(object target, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity, bool snapping)
        {
            Vector3 s = default;
            float shakes = Math.Max(vibrato, 1);
            var tw = TweenManager.Add(new Tweener(), target, duration);
            tw.ease = Ease.Linear;
            tw.startup = () => s = get();
            tw.setter = p =>
            {
                // The offset is a sine with vibrato half-waves over the whole duration, shrinking
                // to zero, with backward swings scaled by elasticity. DOTween's own punch moves
                // through precomputed points instead, so in-between values differ and only the
                // start and the final value match.
                float w = MathF.Sin(p * MathF.PI * shakes);
                if (w < 0)
                {
                    w *= Mathf.Clamp01(elasticity);
                }
                Vector3 v = p >= 1f ? s : s + punch * (w * (1f - p));
                set(snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v);
            };
            return tw;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return Col(target, endValue, duration, false);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Col(target, new Color(0, 0, 0, endValue), duration, true);
        }

        /// <summary>Tweens Graphic.color (only its alpha when alphaOnly).</summary>
        internal static Tweener Col(Graphic g, Color endValue, float duration, bool alphaOnly)
        {
            Color s = default, e = endValue;
            var tw = TweenManager.Add(new Tweener(), g, duration);
            tw.startup = () => s = g.color;
            tw.setter = p =>
            {
                Color c = alphaOnly ? g.color : new Color(s.r + (e.r - s.r) * p, s.g + (e.g - s.g) * p, s.b + (e.b - s.b) * p);
                c.a = s.a + (e.a - s.a) * p;
                g.color = c;
            };
            return tw;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Kills the tween; with complete=true it first jumps to the end (firing onComplete).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (complete)
            {
                t.Finish();
            }
            t.active = false;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.isComplete)
            {
                t.isPlaying = true;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active)
            {
                t.isPlaying = false;
            }
            return t;
        }

        public static void Restart(this Tween t)
        {
            if (t != null && t.active)
            {
                t.Rewind(true);
            }
        }

        public static bool IsComplete(this Tween t)
        {
            return t.isComplete;
        }

        public static int CompletedLoops(this Tween t)
        {
            return t.completedLoops;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>loops = -1 repeats forever (until killed).</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>isIndependentUpdate = true ticks on unscaled time (ignores Time.timeScale).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }
}
