/*
 * Runs the reward chapter, which pays coins per kill instead of score. While the start state is
 * active, player kills of counted enemies and stop-ball deaths add a share of the chapter's base
 * coin to coinNum. Each gain then flies a batch of coin sprites whose callbacks raise the shown
 * coin until it matches. targetCoin marks how much has already been sent out in sprites;
 * currentCoin is what the panel shows. A plane near death ends the chapter as a win.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardChapterCom : ChapterCom
{
    public GroupControlCom rewardChapter;

    public long coinNum;

    public float totalChapterTime;

    public float startTime;

    public float progress;

    public bool canNotPlaying = true;

    /// <summary>
    /// Chapter base coin read in Start; kill and stop-ball rewards take percentages of it.
    /// </summary>
    long initReward;

    long targetCoin;

    long currentCoin;

    protected override void Awake()
    {
        base.Awake();
        AddListener();
    }

    public override void Start()
    {
        base.Start();
        InitData();
    }

    void InitData()
    {
        initReward = model.GetChapterBaseCoin();
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void DestroyEnemy(EnemyCom enemy, bool becausePlayer)
    {
        enemy.Dead(becausePlayer);
        RemoveTarget(enemy);
        enemies.Remove(enemy);
        eColor color = enemy.GetColor();

        // Uncounted enemies and non-player deaths give no reward and no vibration.
        if (becausePlayer && enemy.IsBeCounted())
        {
            if (SaveStatic.GetVibrate())
            {
                VibationUtils.Vibrate(0.1f);
            }

            float weight = enemy.GetWeight();
            destroyedHP += enemy.GetMaxHP();


            //疯狂显示金币
            if (GetCurrentState() is RewardChapterStartGameState)
            {
                AddCoin(enemy);
                long coinTotal = coinNum;

                // A zero gain, such as a group kill or a share that rounds to 0, sends no sprites.
                if ((coinTotal != targetCoin))
                {
                    // With a gain of 10 the batch has 4 sprites, which add 2, 2, 2 and 4.
                    long number = coinTotal - targetCoin;
                    targetCoin = coinTotal;
                    // Between 1 and 6 sprites: number % 6, or 6 for a multiple of 6.
                    int spriteNum = (int)((number - 1) % 6) + 1;
                    int flown = 0;
                    RefreshPnl(GetChapterPercent());
                    CreateSprite(GamePanel.GetEffectLayerTransform().InverseTransformPoint(enemy.transform.position), spriteNum, color, () =>
                    {
                        Mgr.audioMgr.PlayGetCoin();

                        // Each sprite adds number / spriteNum to the shown coin, and the last one
                        // also the remainder of that division, so the shown coin reaches the total.
                        currentCoin += number / (spriteNum) + (++flown == spriteNum ? number % spriteNum : 0);
                        if (Mathf.Abs(currentCoin - coinTotal) < 1)
                        {
                            currentCoin = coinTotal;
                        }
                        RefreshChapterIncome(currentCoin);

                    });
                }
                
            }
        }

        GameObject.Destroy(enemy.gameObject);
        return;

    }

    private void AddListener()
    {
        EvtDispatcher.AddListener(Events.OnRewardStopBallDead, OnRewardStopBallDead);
    }

    private void RemoveListener()
    {
        EvtDispatcher.RemoveListener(Events.OnRewardStopBallDead, OnRewardStopBallDead);
    }

    public override void StartGame()
    {
        SetTotalChapterTime();
        ChangeState(new RewardChapterStartGameState(this));
    }



    public override long GetChapterCoin()
    {
        return coinNum;
    }

    void AddCoin(EnemyCom e)
    {
        // Group and other types have no case and add nothing. With initReward 100, a small kill
        // adds 3, a normal 10 and an elite 30; with initReward 10, a small kill's 0.3 rounds to 0.
        switch (e.enemyType)
        {
            case eEnemyType.Small:
                coinNum += System.Convert.ToInt64(initReward * 0.03f);
                break;
            case eEnemyType.Normal:
                coinNum += System.Convert.ToInt64(initReward * 0.1f);
                break;
            case eEnemyType.Elite:
                coinNum += System.Convert.ToInt64(initReward * 0.3f);
                break;


        }
    }


    void OnRewardStopBallDead(object[] args)
    {
        RewardStopBallCom eCom = (RewardStopBallCom)args[0];

        float weight = eCom.weight;
        // Stop balls pay the small-enemy share, and vibrate, only during the start state.
        if (GetCurrentState() is RewardChapterStartGameState)
        {
            if (SaveStatic.GetVibrate())
            {
                VibationUtils.Vibrate(0.1f);
            }
            coinNum += System.Convert.ToInt64(initReward * 0.03f);

            long coinTotal = coinNum;
            if ((coinTotal != targetCoin))
            {
                long number = coinTotal - targetCoin;
                targetCoin = coinTotal;
                // Same sprite split as in DestroyEnemy.
                int spriteNum = (int)((number - 1) % 6) + 1;
                int flown = 0;
                RefreshPnl(GetChapterPercent());
                CreateSprite(GamePanel.GetEffectLayerTransform().InverseTransformPoint(eCom.transform.position), spriteNum, eCom.GetColor(), () =>
                {
                    Mgr.audioMgr.PlayGetCoin();
                    currentCoin += number / (spriteNum) + (++flown == spriteNum ? number % spriteNum : 0);
                    if (Mathf.Abs(currentCoin - coinTotal) < 1)
                    {
                        currentCoin = coinTotal;
                    }
                    RefreshChapterIncome(currentCoin);

                });
            }


        }

    }

    protected override void OnPlaneNearDead(object[] args)
    {
        // The time-scale tween is cleared before EndGame, so near death finishes the chapter as a
        // win.
        TimeScaleTweenCom.Dispose();

        EndGame(true);

        canNotPlaying = true;
    }

    void RefreshChapterIncome(long n)
    {
        pnl.SetCoin(n);
    }

    public override void Dispose()
    {
        // Removes the listener added in Awake before the base disposal.
        RemoveListener();
        base.Dispose();
    }

    private void SetTotalChapterTime()
    {
        // Fixed at 20 seconds, set in StartGame before the start state is entered.
        totalChapterTime = 20f;
    }
}
