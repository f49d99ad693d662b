/*
 * Visual effect for the invincibility buff. When showFade is on, the plane's current skin image
 * fades its alpha down to 0.5 and back in an endless yoyo loop. Update restarts the fade on the
 * new skin whenever the plane's color changes, and End clears it unless the plane was destroyed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 无敌Buff
/// </summary>
public class InvincibleBuff : BaseBuff
{
    PlaneCom plane;
    Image skin;
    Tweener tween;
    eColor startColor;
 
    /// <summary>
    /// When false, the buff only runs for its duration and shows no fade.
    /// </summary>
    bool showFade = true;
    public InvincibleBuff(PlaneCom p,float sec, bool f = true)
    {
        plane = p;
        duration = sec;
        showFade = f;
    }

    public override void Start()
    {
        AddBuffEff();
    }

    private void AddBuffEff()
    {
        if (showFade)
        {
            StartColor();
        }
    }
    public override void Update()
    {
        if (plane.GetColor() != startColor && showFade)
        {
            ResetColor();
            StartColor();
        }
    }

    private void StartColor()
    {
        skin = plane.GetCurrentSkin().GetComponent<Image>();
        // A loop count of -1 repeats forever, so only ResetColor or End stops the tween.
        tween = skin.DOFade(0.5f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        // Remembered so that Update can detect a skin swap caused by a color change.
        startColor = plane.GetColor();
    }

    private void ResetColor()
    {
        if (showFade)
        {
            tween.Kill(false);
        }
        // Restores full opacity on the old skin before the fade moves to the new one.
        skin.color = Color.white;
    }

    public override void End(bool isDestroyed)
    {
        if (showFade && !isDestroyed)
        {
            tween.Kill(false);
            skin.color = Color.white;
        }
        base.End(isDestroyed);
    }

}
