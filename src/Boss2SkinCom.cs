/*
 * Fades the boss skin layers to a new color one after another, bottom first, each over a random 1
 * to 1.5 seconds, and invokes the callback when the middle layer's tween completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Boss2SkinCom : MonoBehaviour
{
	public Image bottomSkin;
	public Image bottomGo;
	public Image middleGo;
	public Image topGo;

	public void ChangeColor(Color c, System.Action cb)
	{
		bottomSkin.DOColor(c, Random.Range(1f, 1.5f));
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
			topGo.DOColor(c, UnityEngine.Random.Range(1f, 1.5f));
		});
	}
}
