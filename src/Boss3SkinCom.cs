/*
 * Recolors a three-tier boss skin in stages: the bottom at 0.5 s, the middle at 1 s and both top
 * images at 1.5 s, each over a random 1 to 1.5 seconds, with the callback fired when the middle
 * tween completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Boss3SkinCom : MonoBehaviour
{
   
    public Image bottomGo;
    public Image middleGo;
    public Image top1Go;
    public Image top2Go;

    public void ChangeColor(Color c, System.Action cb)
    {
        SupportBehavior.inst.AddCbAfter(0.5f, () =>
        {
            bottomGo.DOColor(c, UnityEngine.Random.Range(1f, 1.5f));
        });
        SupportBehavior.inst.AddCbAfter(1f, () =>
        {
            middleGo.DOColor(c, UnityEngine.Random.Range(1f, 1.5f)).onComplete = cb.Invoke;
        });
        SupportBehavior.inst.AddCbAfter(1.5f, () =>
        {
            top1Go.DOColor(c, UnityEngine.Random.Range(1f, 1.5f));
            top2Go.DOColor(c, UnityEngine.Random.Range(1f, 1.5f));
        });
    }

    public void ChangeColorInstant(Color c)
    {
        // Sets all four images at once, with no tween and no callback.
        top1Go.color = top2Go.color = middleGo.color = bottomGo.color = c;
    }
}
