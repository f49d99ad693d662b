/*
 * Boss chapter whose progress is the boss's HP percent. While play is running, each boss hit
 * refreshes the panel and sometimes drops a coin sprite, and spawn requests from OnCreateEnemy are
 * added until the game finishes. The boss-hit listener is added in Awake and removed in OnDestroy,
 * while the create-enemy listener follows the base class's InitEvents and DisposeEvents pairing.
 */
using UnityEngine;

public class BossChapterCom : ChapterCom
{
    public BaseBossCom boss;
    public bool canHitBoss;

    protected override void Awake()
    {
        base.Awake();
        AddListener();
    }

    void AddListener()
    {
        EvtDispatcher.AddListener(Events.OnBossBeHit, OnBossBeHit);
    }

    /// <summary>
    /// Expects args[0] to be the hit IHitable and args[1] the collider center. It reacts only while
    /// the chapter is in BossChapterStartGameState.
    /// </summary>
    private void OnBossBeHit(object[] args)
    {
        IHitable hitComponent = (IHitable)args[0];
        Vector3 centerOfCollider = (Vector3)args[1];
        var p = boss.GetBossHpPercent();
        if (GetCurrentState() is BossChapterStartGameState)
        {
            RefreshPnl(p);
            // Integer Random.Range excludes the upper bound, so this draws 1 to 5 and a coin drops
            // on about one hit in five.
            if (Random.Range(1,6) == 3)
            {
                CreateSprite(centerOfCollider, 1, hitComponent.GetColor(),
                () => {
                        // The sound and coin refresh run in the sprite's completion callback, not
                        // at the moment of the hit.
                        Mgr.audioMgr.PlayGetCoin();
                        RefreshChapterIncome();
                    });
            }
        }
    }

    void RefreshChapterIncome()
    {
        pnl.SetCoin(GetChapterCoin());
    }


    #region 父类接口
    public override float GetChapterPercent()
    {
        return boss.GetBossHpPercent();
    }

    public override void InitEvents()
    {
        base.InitEvents();
        EvtDispatcher.AddListener(Events.OnCreateEnemy, OnCreateEnemy);
    }

    public override void DisposeEvents()
    {
        base.DisposeEvents();
        EvtDispatcher.RemoveListener(Events.OnCreateEnemy, OnCreateEnemy);
    }

    private void OnCreateEnemy(object[] args)
    {
        // Spawn requests that arrive after the chapter has finished are dropped.
        if (!finishGame)
        {
            int type = (int)args[0];
            Vector3 pos = (Vector3)args[1];
            eColor color = (eColor)args[2];
            AddEnemy(type, pos, false, false, color, -1, -1);
        }
    }

    public override void StartGame()
    {
        ChangeState(new BossChapterStartGameState(this));
    }
    #endregion

    #region 移除监听
    void RemoveListener()
    {
        EvtDispatcher.RemoveListener(Events.OnBossBeHit, OnBossBeHit);
    }

    #endregion


    #region Unity
    public override void OnDestroy()
    {
        base.OnDestroy();
        RemoveListener();
    }
    #endregion

}
