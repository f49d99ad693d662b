// Stand-in for DOTween Pro's DOTweenAnimation component (tween replacement run headless by host/): plays what its prefab fields describe.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens its own transform (or its Graphic's alpha for Fade). With autoPlay it starts on Start unless
    /// DOPlay/DOPause/DORestart/DOKill was called first.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>
        /// This stub has only four animation types, while DOTween Pro's component offers many more,
        /// such as Move and Color. Any other value makes Create build no tween.
        /// </summary>
        public enum AnimationType { LocalRotate = 3, Scale = 4, Fade = 6, PunchScale = 7 }

        public AnimationType animationType;
        public Vector3 endValueV3;
        public float endValueFloat;
        public float duration = 1;
        public int loops = 1;
        public LoopType loopType;
        public Ease easeType = Ease.OutQuad;
        public string id = "";
        public bool autoPlay = true;

        [NonSerialized] Tween tween;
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
        public void DOPlay()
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

        public void DOPause()
        {
            controlled = true;
            if (Live())
            {
                tween.Pause();
            }
        }

        /// <summary>Replays from the value the first play started from.</summary>
        public void DORestart()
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
                else if (animationType == AnimationType.LocalRotate)
                {
                    transform.localEulerAngles = startV3;
                }
                else
                {
                    transform.localScale = startV3;
                }
            }
            Create();
        }

        public void DOKill()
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
            // Only components on this GameObject are searched here. DOTween Pro's version plays
            // every tween with that id, wherever it is.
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
            get { return animationType == AnimationType.Fade; }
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
                startV3 = animationType == AnimationType.LocalRotate ? t.localEulerAngles : t.localScale;
            }
            Tweener tw = null;
            switch (animationType)
            {
                case AnimationType.LocalRotate:
                    tw = t.DOLocalRotate(endValueV3, duration, RotateMode.FastBeyond360);
                    break;
                case AnimationType.Scale:
                    tw = t.DOScale(endValueV3, duration);
                    break;
                case AnimationType.Fade:
                    tw = g == null ? null : DOTweenModuleUI.Col(g, new Color(0, 0, 0, endValueFloat), duration, true);
                    break;
                case AnimationType.PunchScale:
                    tw = t.DOPunchScale(endValueV3, duration);
                    break;
            }
            if (tw == null)
            {
                return;
            }
            if (animationType != AnimationType.PunchScale)
            {
                tw.SetEase(easeType);
            }
            tween = tw.SetLoops(loops, loopType);
        }
    }
}
