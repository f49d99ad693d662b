/*
 * Ends the first tutorial chapter. Enter clears the field, advances the saved chapter id by one,
 * and after one second opens the end panel with a guide panel pointing at its watch-video button.
 * Clicking the guide runs OnPass, which closes both panels, fires OnChapterEnd and adds the
 * doubled coin reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial1ChapterEndState: BaseState
{
    Tutorial1ChapterCom chapterCom;
    const long coin = 30;

    public Tutorial1ChapterEndState(Tutorial1ChapterCom c)
    {
        chapterCom = c;
    }
        
    override public void Enter()
    {
        Mgr.analyMgr.TutorialFinish();
        chapterCom.ResetColorStation();
        chapterCom.planeCom.Idle();
        chapterCom.planeCom.skill.StopSkill();
        chapterCom.ShowEndAnim();
        chapterCom.DisposeSprites();
        chapterCom.DisposeChest();
        chapterCom.DisposeEnemies();
        SaveStatic.SetCurrentChapterId(SaveStatic.GetCurrentChapterId() + 1);
        SupportBehavior.inst.AddCbAfter(1f, ShowGuidePanel);
    }

    void ShowGuidePanel()
    {
        var ep = Mgr.uiMgr.Add<ChapterEndPanel>();

        ep.isTutorial = true;
        ep.isWin = true;
        ep.ChangeTitle();
        ep.ShowEndPanel(coin);

        var gp = Mgr.uiMgr.Add<GuidePanel>();
        gp.MakeButton(ep.m_panel.WatchVideoBtn.gameObject, Mgr.localizationMgr.GetStr("GuideTxt1"),
            OnPass)
        .IterateGameObject(g => {
            if (g.GetComponent<RollNumCom>() != null)
            {
                g.GetComponent<RollNumCom>().enabled = false;
            }
            if (g.name.Equals("TextNum") && g.GetComponent<Text>() != null)
            {
                g.GetComponent<Text>().text = "X2";    
            }
        });
    }

    void OnPass()
    {
        Mgr.analyMgr.AchievedLevel(0);
        Mgr.uiMgr.Close<ChapterEndPanel>(false);
        Mgr.uiMgr.Close<GuidePanel>(false);
        EvtDispatcher.Trigger(Events.OnChapterEnd);

        // coin is 30, so this always grants 60.
        SaveStatic.SetCoin(coin * 2 + SaveStatic.GetCoin());

        SaveStatic.SetRewardVideoWatchedNum(1);
    }

    override public void Execute()
    {
        
    }

    override public void Exit()
    {
        
    }
}
