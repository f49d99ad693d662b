/*
 * Defines panel attribute and chapter kinds and the InfoPanel contract for a battle info panel,
 * which covers progress and reward time, coin and score display, skill UI, warning tips per
 * chapter type, and a continue button.
 */
using System;
using UnityEngine;

public enum ePanelAttribute
{
    Speed,
    Damage,
    Skill,
    Reward
}
public enum eChapterType
{
    Normal = 1,
    Reward = 2,
    Boss = 3,
    Tutorial1 = 4,
    /// <summary>
    /// No member has the value 5 or 6, so chapter values are not contiguous.
    /// </summary>
    Endless = 7,
}
public interface InfoPanel
{
    //抬起时继续战斗
    void RegistClickToContinue(Action cb);
    void ShowContinueButton(bool flag);
    //进度条
    void RefreshProgress(float progress);
    void RefreshRewardTime(float t);
    void ChangeProgressType();
    Vector3 GetSpriteFlyToPos(Transform effLayer);
    void ShowWarnningTip(eChapterType type, Action cb);
    void SetCoin(long v);
    void SetTotalScoreAndCoin(long s, long c);
    void ShowSkillUI(string skillUIName, float duration);
    void SetHighestScore(long number);
    GameObject GetInfoArea();
    void ShakeCoin();
    void HideScoreText();
}
