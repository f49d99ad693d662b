/*
 * Ends a chapter on a win or a loss. Enter stops the plane, plays the end animation and schedules
 * ShowEndPanel after a delay of 1. A win advances the saved chapter id, and a loss disposes the
 * plane. The end panel then shows the chapter's coins and takes in the info area, and its pass
 * callback clears the chapter and adds the coins to the save. While this state lasts, escaped
 * enemies are sent flying instead of being removed.
 */
using DG.Tweening;
using UnityEngine;

public class ChapterEndGameState : BaseState
{
    ChapterCom chapter;
    ChapterEndPanel endPanel;

    bool isWin;

    GameObject infoArea;

    ChapterInfoCom chapterInfoCom;

    public ChapterEndGameState(ChapterCom c, bool w, GameObject g)
    {
        chapter = c;
        isWin = w;

        infoArea = g;
    }


    public override void Enter()
    {
        chapter.planeCom.Idle();
        chapter.planeCom.skill.StopSkill();
        chapter.ShowEndAnim();

        SupportBehavior.inst.AddCbAfter(1, ShowEndPanel);

        if (isWin)
        {
            int chapterLevel = SaveStatic.GetCurrentChapterId();

            SaveStatic.SetCurrentChapterId(chapterLevel + 1);
            // The level reported as achieved is the id from before the increment.
            Mgr.analyMgr.AchievedLevel(chapterLevel);
        }
        else
        {
            PlayPlaneDeadAnim();
   
        }
    }

    void ShowInfoArea()
    {
        infoArea.gameObject.SetActive(true);
        infoArea.transform.SetParent(endPanel.m_panel.Up);
        infoArea.GetComponent<UGUIScaleWithCom>().enabled = false;
        infoArea.Reset();

        chapterInfoCom = infoArea.GetComponentInChildren<ChapterInfoCom>();

        chapterInfoCom.CoinArea.gameObject.SetActive(false);

        // On a win the reward area is collapsed to zero height. It reopens only when the pass
        // animation calls ShowRewardArea, which scales it back up over 0.5 seconds.
        if (isWin)
        {
            chapterInfoCom.progress.text = "100";
            HideRewardArea();

            ChangeInFoText();
        }
    }

    void ChangeInFoText()
    {
        chapterInfoCom.ShowRewardArea = ShowRewardArea;
        chapterInfoCom.ShowPassAnim();
    }

    void ShowRewardArea()
    {
        endPanel.m_panel.MiddleRoot.DOScaleY(1, 0.5f);
    }

    void HideRewardArea()
    {
        endPanel.m_panel.MiddleRoot.localScale = new Vector3(1, 0, 1);
    }


    void PlayPlaneDeadAnim()
    {
        chapter.DisposePlane();
    }

    void ShowEndPanel()
    {
        endPanel = Mgr.uiMgr.Add<ChapterEndPanel>();

        endPanel.InitDatas(OnPass);

        endPanel.isWin = isWin;

        endPanel.ChangeTitle();

        endPanel.ShowEndPanel(chapter.GetChapterCoin());

        ShowInfoArea();
    }

    void OnPass(long totalCoin)
    {
        chapter.ResetColorStation();
        chapter.DisposeSprites();
        chapter.DisposeChest();
        chapter.DisposeEnemies();

        EvtDispatcher.Trigger(Events.OnChapterEnd);

        Mgr.uiMgr.Close<ChapterEndPanel>();

        // totalCoin comes from the panel and is added to the saved coins rather than replacing
        // them.
        SaveStatic.SetCoin(totalCoin + SaveStatic.GetCoin());
    }

    protected virtual void RefreshEnemies()
    {

        for (int i = 0; i < chapter.enemies.Count; i++)
        {
            if (chapter.enemies[i] != null && GamePanel.IsOutOfScreen(chapter.enemies[i].transform.localPosition))
            {
                // Only enemies not yet flagged as out of screen are sent flying, and null entries
                // in the list are skipped.
                if (!chapter.enemies[i].IsOutOfScreen())
                {
                    chapter.enemies[i].FlyToDir(chapter.transform);
                }
            }
            else if (chapter.enemies[i] != null)
            {
                chapter.enemies[i].SetIsOutOfScreen(false);
            }
        }
    }

    public override void Execute()
    {
        RefreshEnemies();
    }

    public override void Exit()
    {
        if(SupportBehavior.inst!=null)
        {
            // Removing the pending callback stops ShowEndPanel from firing if the state is left
            // before the delay runs out.
            SupportBehavior.inst.RemoveCb(ShowEndPanel);
        }

        Mgr.uiMgr.Close<ChapterEndPanel>();
    }
}
