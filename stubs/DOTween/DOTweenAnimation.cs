// Stand-in for DOTween Pro's DOTweenAnimation component (tween replacement run headless by host/): plays what its prefab fields describe.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public abstract class ABSAnimationComponent : MonoBehaviour
    {
        [NonSerialized] public Tween tween;

        public abstract void DOPlay();
        public abstract void DOPause();
        public abstract void DORestart();
        public abstract void DOKill();
    }

    /// <summary>
    /// Tweens its own transform (or its Graphic for Color/Fade). With autoPlay it starts on Start unless
    /// DOPlay/DOPause/DORestart/DOKill was called first.
    /// </summary>
    public class DOTweenAnimation : ABSAnimationComponent
    {
        public enum AnimType { None, LocalMove, Move, LocalRotate, Scale, Color, Fade, PunchScale, PunchPosition }

        public AnimType animationType;
        public Vector3 endValueV3;
        public float endValueFloat;
        public Color endValueColor = Color.white;
        public float duration = 1;
        public float delay;
        public int loops = 1;
        public LoopType loopType;
        public Ease easeType = Ease.OutQuad;
        public string id = "";
        public bool autoPlay = true;
        public bool isRelative;

        [NonSerialized] bool controlled, haveStart;
        [NonSerialized] Vector3 startV3;
        [NonSerialized] Color startColor;

        void Start()
        {
            if (autoPlay && !controlled)
            {
                DOPlay();
            }
        }

        /// <summary>Resumes a paused tween, or creates a new one (from the current value) if none is live.</summary>
        public override void DOPlay()
        {
            controlled = true;
            if (Live() && !tween.isComplete)
            {
                tween.Play();
            }
            else
            {
                Create();
            }
        }

        public override void DOPause()
        {
            controlled = true;
            if (Live())
            {
                tween.Pause();
            }
        }

        /// <summary>Replays from the value the first play started from.</summary>
        public override void DORestart()
        {
            controlled = true;
            if (Live())
            {
                tween.Restart();
                return;
            }
            if (haveStart)
            {
                var g = GetComponent<Graphic>();
                if (IsColor)
                {
                    if (g != null)
                    {
                        g.color = startColor;
                    }
                }
                else if (animationType == AnimType.LocalRotate)
                {
                    transform.localEulerAngles = startV3;
                }
                else if (animationType == AnimType.Move)
                {
                    transform.position = startV3;
                }
                else if (animationType == AnimType.LocalMove || animationType == AnimType.PunchPosition)
                {
                    transform.localPosition = startV3;
                }
                else
                {
                    transform.localScale = startV3;
                }
            }
            Create();
        }

        public override void DOKill()
        {
            controlled = true;
            if (tween != null)
            {
                tween.Kill();
                tween = null;
            }
        }

        /// <summary>Plays every DOTweenAnimation on this GameObject whose id matches.</summary>
        public void DOPlayAllById(string id)
        {
            foreach (var a in GetComponents<DOTweenAnimation>())
            {
                if (a.id == id)
                {
                    a.DOPlay();
                }
            }
        }

        bool IsColor
        {
            get { return animationType == AnimType.Color || animationType == AnimType.Fade; }
        }

        /// <summary>A live tween of this component (a copied reference from a cloned original doesn't count).</summary>
        bool Live()
        {
            return tween != null && tween.active && (ReferenceEquals(tween.target, transform) || ReferenceEquals(tween.target, GetComponent<Graphic>()));
        }

        void Create()
        {
            if (tween != null)
            {
                tween.Kill();
            }
            tween = null;
            Transform t = transform;
            Graphic g = GetComponent<Graphic>();
            if (!haveStart && (!IsColor || g != null))
            {
                haveStart = true;
                startColor = g != null ? g.color : Color.white;
                startV3 = animationType == AnimType.LocalRotate ? t.localEulerAngles
                    : animationType == AnimType.Move ? t.position
                    : animationType == AnimType.LocalMove || animationType == AnimType.PunchPosition ? t.localPosition : t.localScale;
            }
            Tweener tw = null;
            switch (animationType)
            {
                case AnimType.LocalMove:
                    tw = ShortcutExtensions.V3(t, () => t.localPosition, v => t.localPosition = v, endValueV3, duration, isRelative, false);
                    break;
                case AnimType.Move:
                    tw = ShortcutExtensions.V3(t, () => t.position, v => t.position = v, endValueV3, duration, isRelative, false);
                    break;
                case AnimType.LocalRotate:
                    tw = t.DOLocalRotate(endValueV3, duration, isRelative ? RotateMode.LocalAxisAdd : RotateMode.FastBeyond360);
                    break;
                case AnimType.Scale:
                    tw = ShortcutExtensions.V3(t, () => t.localScale, v => t.localScale = v, endValueV3, duration, isRelative, false);
                    break;
                case AnimType.Color:
                    tw = g == null ? null : DOTweenModuleUI.Col(g, endValueColor, duration, false, isRelative);
                    break;
                case AnimType.Fade:
                    tw = g == null ? null : DOTweenModuleUI.Col(g, new Color(0, 0, 0, endValueFloat), duration, true, isRelative);
                    break;
                case AnimType.PunchScale:
                    tw = t.DOPunchScale(endValueV3, duration);
                    break;
                case AnimType.PunchPosition:
                    tw = t.DOPunchPosition(endValueV3, duration);
                    break;
            }
            if (tw == null)
            {
                return;
            }
            if (animationType != AnimType.PunchScale && animationType != AnimType.PunchPosition)
            {
                tw.SetEase(easeType);
            }
            tween = tw.SetDelay(delay).SetLoops(loops, loopType);
        }
    }
}
