/*
 * Plays the chapter-passed animation: the three chapter icons each spin once around the Y axis
 * over one second. Half a second in, the labels are renumbered and the ShowRewardArea callback
 * fires. Both delayed steps go through SupportBehavior's timed callbacks, and OnDestroy withdraws
 * the pending label change.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChapterInfoCom : MonoBehaviour
{
    public Image preChapterIcon;

    public Image curChapterIcon;

    public Image nextChapterIcon;

    public Action ShowRewardArea;

    public Transform CoinArea;

    public Text progress;

    public void ShowPassAnim()
    {
        preChapterIcon.transform.DOLocalRotate(new Vector3(0, 360, 0), 1.0f, RotateMode.FastBeyond360);
        curChapterIcon.transform.DOLocalRotate(new Vector3(0, 360, 0), 1.0f, RotateMode.FastBeyond360);
        nextChapterIcon.transform.DOLocalRotate(new Vector3(0, 360, 0), 1.0f, RotateMode.FastBeyond360);
        SupportBehavior.inst.AddCbAfter(1f * 0.5f, ChangeText);
        SupportBehavior.inst.AddCbAfter(1 * 0.5f, OnShowRewardArea);
    }

    void OnShowRewardArea()
    {
        if (ShowRewardArea != null)
        {
            ShowRewardArea();
        }
    }

    void ChangeText()
    {
        // Labels follow the saved chapter id: with id 4 the icons show 4, 5 and 6.
        preChapterIcon.transform.transform.GetComponentInChildren<Text>().text = SaveStatic.GetCurrentChapterId().ToString();
        curChapterIcon.transform.transform.GetComponentInChildren<Text>().text = (SaveStatic.GetCurrentChapterId() + 1).ToString();
        nextChapterIcon.transform.transform.GetComponentInChildren<Text>().text = (SaveStatic.GetCurrentChapterId() + 2).ToString();
    }

    private void OnDestroy()
    {
        // The null check covers SupportBehavior already being gone when this panel is torn down.
        if (SupportBehavior.inst != null)
            SupportBehavior.inst.RemoveCb(ChangeText);
    }
}
