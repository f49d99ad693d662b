/// <summary>
/// Ends an endless run. Enter stops the craft and its skill, clears sprites, chests, enemies and
/// the craft, records whether the score beats the saved best, and opens the end panel after one
/// second. The panel reports back through OnPass, which fires OnChapterEnd, closes the panel and
/// adds the coins it was given to the saved total. Exit closes the panel as well.
/// </summary>
public class EndlessChapterEndGameState : BaseState
{
    EndlessChapterCom chapter;
    EndlessChapterEndPanel endPanel;
    bool isWin;
    private bool finishCanGetCoin;

    public EndlessChapterEndGameState(EndlessChapterCom chp, bool w)
    {
        chapter = chp;
        isWin = w;
    }

    override public void Enter()
    {
        chapter.ResetColorStation();
        chapter.planeCom.Idle();
        chapter.planeCom.skill.StopSkill();
        chapter.ShowEndAnim();
        chapter.DisposeSprites();
        chapter.DisposeChest();
        chapter.DisposeEnemies();
        PlayPlaneDeadAnim();
        JudgeGetCoin();
        SupportBehavior.inst.AddCbAfter(1f, ShowEndPanel);
    }
    
    private void PlayPlaneDeadAnim() {
        chapter.DisposePlane();
    }

    private void JudgeGetCoin()
    {
        // Only a strictly higher score counts, so tying the saved best gives no coin group.
        if (chapter.totalScore > SaveStatic.GetHighestScore())
        {
            SaveStatic.SetHighestScore(chapter.totalScore);
            Mgr.analyMgr.Event("EndlessHighScore", chapter.totalScore.ToString());
            finishCanGetCoin = true;
        }
        else
        {
            Mgr.analyMgr.Event("Endless_Not_HighScore");
            finishCanGetCoin = false;
        }
    }

    void ShowEndPanel()
    {
        endPanel = Mgr.uiMgr.Add<EndlessChapterEndPanel>();
        endPanel.InitDatas(OnPass);
        endPanel.isWin = isWin;
        // JudgeGetCoin has already saved the new best, so on a record both values passed here
        // equal the run's score.
        endPanel.SetScore(SaveStatic.GetHighestScore(), chapter.totalScore);

        if (finishCanGetCoin)
        {
            endPanel.ShowCanGetCoinGroup();
            endPanel.ShowEndPanel(chapter.GetChapterCoin());
        }
        else
        {
            endPanel.ShowCannotGetCoinGroup();
        }
    }

    void OnPass(long totalCoin)
    {
        EvtDispatcher.Trigger(Events.OnChapterEnd);
        Mgr.uiMgr.Close<EndlessChapterEndPanel>(false);

        SaveStatic.SetCoin(totalCoin + SaveStatic.GetCoin());
    }

    override public void Execute()
    {
    
    }

    override public void Exit()
    {
        if (SupportBehavior.inst != null)
        {
            SupportBehavior.inst.RemoveCb(ShowEndPanel);
        }
        Mgr.uiMgr.Close<EndlessChapterEndPanel>(false);
    }
}
