/*
 * Plays enter and exit animations on a panel's GameObject from a list of effect flags. Each flag
 * in the list starts its own tween, so several can combine on one object. Position and scale
 * tweens last 0.8 seconds and use independent update, so they ignore Unity's time scale and still
 * play while the game is paused.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace PririTo {
    public class UIPanelTweenCtrl {
        public static float m_fCommonDuration = 1.5f;//通用动画时间
        //面板动画参数设置
        public static AnimationCurve _curve1 = new AnimationCurve (
            new Keyframe (0f, 0f, 1.2382840f, 1.238284f),
            new Keyframe (0.2262819f, 0.9365636f, 1.463579f, 1.463579f),
            new Keyframe (0.5467752f, 1f, 0.04112716f, 0.04112716f));
        public static AnimationCurve _curve2 = new AnimationCurve (
            new Keyframe (0f, 0f, -0.008f, 0.000f),

            new Keyframe (0.7f, 1.060f, 0.8485f, 1.0920f),
            new Keyframe (0.75f, 1.055f, 0, 0),
            new Keyframe (1f, 1f, 1, 1f));
        #region 入场动画

        //进入动画
        public static void PushTweenInHandler (GameObject go, List<eUIEffect> options) {
            // options must not be null here; the exit handler, by contrast, treats null as no
            // effect.
            if (options.Contains (eUIEffect.TweenAlphaIn)) {
                AnimObjAlpha (go, 0.0f, 1.0f);
            }
            if (options.Contains (eUIEffect.TweenHorizontalIn)) {
                // Slides in from one screen width to the right to the local origin. The vertical
                // option starts one screen height above.
                AnimObjPos (go, new Vector3 (Screen.width, 0), new Vector3 (0, 0, 0));
            }
            if (options.Contains (eUIEffect.TweenVerticalIn)) {
                AnimObjPos (go, new Vector3 (0, Screen.height), new Vector3 (0, 0, 0));
            }
            if (options.Contains (eUIEffect.TweenScaleIn)) {
                AnimObjScale (go, Vector3.zero, Vector3.one);
            }
        }

        #endregion 入场动画

        #region 出场动画
        //出场动画

        public static bool PopTweenOutHandler (GameObject go, List<eUIEffect> options) {
            // Returns whether any exit tween was started: false for a null or empty list, or for
            // one with no exit flags.
            if (options == null || options.Count == 0) {
                return false;
            }
            bool hasEffect = false;
            if (options.Contains (eUIEffect.TweenAlphaOut)) {
                hasEffect = true;
                AnimObjAlpha (go, 1.0f, 0.0f);
            }
            if (options.Contains (eUIEffect.TweenHorizontalOut)) {
                hasEffect = true;
                // Slides left by one screen width.
                AnimObjPos (go, new Vector3 (0, 0, 0), new Vector3 (-Screen.width, 0));
                AnimObjAlpha (go, 1.0f, 0.0f);
            }
            if (options.Contains (eUIEffect.TweenVecticalOut)) {
                hasEffect = true;
                // Moves down by the screen height.
                AnimObjPos (go, new Vector3 (0, 0, 0), new Vector3 (0, -Screen.height));
                AnimObjAlpha (go, 1.0f, 0.0f);
            }
            if (options.Contains (eUIEffect.TweenScaleOut)) {
                hasEffect = true;
                AnimObjScale (go, Vector3.one, Vector3.zero);
                AnimObjAlpha (go, 1.0f, 0.0f);
            }
            return hasEffect;
        }

        #endregion 出场动画

        #region 动画

        public static void AnimObjAlpha (GameObject obj, float from, float to) {
        }

        public static void AnimObjScale (GameObject obj, Vector3 from, Vector3 to) {
            // While the scale tween runs, UGUIScaleWithCom is disabled and the target is
            // multiplied by its current scale, with z set to 1. Example: a target of (1,1,1) with
            // a current scale of (0.8,0.8,1) tweens to (0.8,0.8,1). On completion the component is
            // re-enabled and Resize is called.
            if (obj.GetComponent<UGUIScaleWithCom>() != null) {
                obj.GetComponent<UGUIScaleWithCom> ().enabled = false;
                Vector3 currentScale = obj.GetComponent<UGUIScaleWithCom> ().GetScale ();
                to = new Vector3 (to.x * currentScale.x, to.y * currentScale.y, 1);
            }
            // The tween always starts from the given value, whatever the current scale is.
            obj.transform.localScale = from;

            var tw = obj.transform.DOScale (to, 0.8f).SetUpdate (true);
            tw.onComplete = () => {
                if (obj.GetComponent<UGUIScaleWithCom>() != null) {
                    obj.GetComponent<UGUIScaleWithCom> ().enabled = true;
                    obj.GetComponent<UGUIScaleWithCom> ().Resize ();
                }
            };
        }

        public static void AnimObjPos (GameObject obj, Vector3 from, Vector3 to) {
            // Position is reset to from first, so the tween always starts there and ends at to, in
            // local space.
            obj.transform.localPosition = from;
            obj.transform.DOLocalMove (to, 0.8f, false).SetUpdate (true);
        }

        #endregion 动画
    }
}
