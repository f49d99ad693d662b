// Stand-in for DOTween's Tween/Tweener core and update loop (tween replacement run headless by host/).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { FastBeyond360 }

    public enum Ease { Linear, OutQuad }

    /// <summary>A running interpolation. Created by the shortcuts; ticked once per frame by the [DOTween] runner.</summary>
    public abstract class Tween
    {
        /// <summary>True from creation until killed (or auto-killed on completion).</summary>
        public bool active = true;
        /// <summary>True once the tween has played.</summary>
        public bool playedOnce;
        /// <summary>Elapsed time within the current loop.</summary>
        public float position;
        /// <summary>Fires once, at the natural end (not on Kill).</summary>
        public TweenCallback onComplete;
        public object target;
        internal float duration;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, isPlaying = true, isComplete, unscaled, started;
        /// <summary>Captures the start value (first tick).</summary>
        internal Action startup;
        /// <summary>Applies the eased progress (0..1).</summary>
        internal Action<float> setter;

        internal void Advance(float dt)
        {
            if (target is UnityEngine.Object o && o == null)
            {
                active = false;
                return;
            }
            if (!isPlaying || isComplete || dt <= 0f)
            {
                return;
            }
            Begin();
            position += dt;
            while (position >= duration)
            {
                if (duration > 0 && (loops < 0 || completedLoops + 1 < loops))
                {
                    completedLoops++;
                    position -= duration;
                }
                else
                {
                    Finish();
                    return;
                }
            }
            Render();
        }

        void Begin()
        {
            playedOnce = true;
            if (!started)
            {
                started = true;
                startup?.Invoke();
            }
        }

        internal void Render()
        {
            int li = isComplete ? Math.Max(completedLoops - 1, 0) : completedLoops;
            float f = isComplete || duration <= 0 ? 1f : position / duration;
            if (loopType == LoopType.Yoyo && (li & 1) == 1)
            {
                f = 1f - f;
            }
            setter?.Invoke(Evaluate(ease, f));
        }

        /// <summary>Jumps to the end, fires onComplete once, auto-kills.</summary>
        internal void Finish()
        {
            if (!active || isComplete)
            {
                return;
            }
            Begin();
            completedLoops = loops < 0 ? completedLoops + 1 : Math.Max(loops, 1);
            position = duration;
            isComplete = true;
            isPlaying = false;
            Render();
            var cb = onComplete;
            if (autoKill)
            {
                active = false;
            }
            cb?.Invoke();
        }

        internal void Rewind(bool play)
        {
            position = 0;
            completedLoops = 0;
            isComplete = false;
            isPlaying = play;
            if (started)
            {
                Render();
            }
        }

        internal static float Evaluate(Ease e, float t)
        {
            return e == Ease.Linear ? t : t * (2f - t);
        }
    }

    public class Tweener : Tween
    {
    }

    /// <summary>Holds the live tweens and ticks them from a hidden "[DOTween]" MonoBehaviour.</summary>
    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        internal static T Add<T>(T t, object target, float duration) where T : Tween
        {
            if (runner == null)
            {
                // First tween, or the engine was reset: start a fresh runner and drop stale tweens.
                foreach (var old in tweens)
                {
                    old.active = false;
                }
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            t.target = target;
            t.duration = Math.Max(duration, 0f);
            tweens.Add(t);
            return t;
        }

        internal static void Update()
        {
            float dt = Time.deltaTime, udt = Time.unscaledDeltaTime;
            int n = tweens.Count;
            for (int i = 0; i < n; i++)
            {
                var t = tweens[i];
                if (!t.active)
                {
                    continue;
                }
                try
                {
                    t.Advance(t.unscaled ? udt : dt);
                }
                catch (Exception e)
                {
                    // Like DOTween's safe mode: a failing tween is killed, the others go on.
                    t.active = false;
                    Debug.LogError("[DOTween] " + e);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }
    }

    internal sealed class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            TweenManager.Update();
        }
    }
}
