/*
 * Runs the endless chapter as a series of stages. Every player kill, whether an enemy or a reward
 * stop ball, adds score and a fruit-sprite burst and counts toward destroyedBallNum. When that
 * total reaches destroyEnemyNumToNextStage, the stage rises and every difficulty value is
 * recomputed. InitEnemyType turns the per-type probabilities into a weighted id list that
 * GetEnemyId samples, and AddRandomEnemy spawns or revives the chosen enemy. Awake sets stage 1
 * and subscribes to stop-ball deaths; Dispose unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessChapterCom : ChapterCom
{
    public EndlessChapterControlCom endlessChapterControl;

    /// <summary>
    /// Enemy ids this chapter may spawn; each id's weight comes from its type.
    /// </summary>
    public List<int> enemiesInChapter=new List<int>() ;

    /// <summary>
    /// Weighted pool built by InitEnemyType: an id appears once per percent of its type's
    /// probability.
    /// </summary>
    private List<int> enemyList = new List<int>() ;

    /// <summary>
    /// Cumulative over the whole run; it is not reset when the stage rises.
    /// </summary>
    public int destroyedBallNum;

    public int destroyEnemyNumToNextStage;

    public int canExistEnemyNum;

    public int currentStage = 1;

    public float intervalTime;

    public float enemyHp;

    public float enemyChestGap;

    public float eEnemyType_probability_small;

    public float eEnemyType_probability_normal;

    public float eEnemyType_probability_elite;

    public float eEnemyType_probability_group1;

    public float eEnemyType_probability_group2;

    const long ADD_SCORE_PER_NUM = 50;

    const long ADD_SCORE_INIT = 5;

    public long totalScore;

    public long totalCoin;

    const float ADDSCORE_RATE = 0.5f;

    private bool finishCanGetCoin = false;

    long currentScore;

    long targetScore;

    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    public override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    void Init()
    {
        // The setters that scale with difficulty read currentStage, so it must be set first.
        currentStage = 1;

        SetDestroyEnemyNumToNextStage();

        SetCanExistBallNum();

        SetEnemyHp();

        SetIntervalTime();

        SetEnemyChestGap();

        SetEnemyProbability();

        AddListener();
    }

    public void AddListener()
    {
        EvtDispatcher.AddListener(Events.OnRewardStopBallDead, OnRewardStopBallDead);
    }

    public void RemoveListener()
    {
        EvtDispatcher.RemoveListener(Events.OnRewardStopBallDead, OnRewardStopBallDead);
    }

    public void AddRandomEnemy(EnemyAttr eAttr)
    {
        eEnemyType type = enemyFactory.GetEnemyType(eAttr.id);
        // Group types go through a GroupControlCom parent instead of a single AddEnemy.
        if (type == eEnemyType.Group1 || type == eEnemyType.Group2)
        {
            // With no object yet, a fresh group container is built under the object layer and
            // handed to AddEnemyGroup.
            if (eAttr.enemyObj == null)
            {
                //创建一个新的Group
                GameObject newGroup = new GameObject();
                newGroup.transform.SetParent(gamePanelCom.objectLyr);
                newGroup.name = "Group";
                newGroup.Reset();
                newGroup.GetMissingComponent<GroupControlCom>();
                AddEnemyGroup(eAttr.id, 1, newGroup, eAttr.hp, eColor.All);
            }
            else
            {
                // An existing member revives its whole parent group: reset it, restart its
                // movement, reactivate it, then re-register the member and its stop balls as
                // targets.
                eAttr.enemyObj.transform.parent.gameObject.Reset();
                GroupControlCom gControl = eAttr.enemyObj.transform.parent.GetComponent<GroupControlCom>();
                gControl.StopCurrentState();
                gControl.Move();
                eAttr.enemyObj.transform.parent.gameObject.SetActive(true);
                EnemyCom eCom = eAttr.enemyObj.GetComponent<EnemyCom>();
                enemies.Add(eCom);
                eCom.SetIsOutOfScreen(true);
                if (eCom.stopBallList != null && eCom.stopBallList.Count > 0)
                {
                    for (int i = 0; i < eCom.stopBallList.Count; i++)
                    {
                        AddTarget(eCom.stopBallList[i]);
                    }
                }


            }
        }
        else
        {
            EnemyCom eCom = AddEnemy(eAttr.id, GamePanel.GetEnemyRandomBirthPos(),eAttr.beCounted, eAttr.hasChest,eAttr.color,eAttr.hp,eAttr.maxHp);
            // Speed grows with the stage to the power 1/8: stage 16 gives about 1.41 times the
            // chapter rate, and stage 256 exactly twice.
            eCom.speedRateWithChapter = model.GetSpeedRateWithChapter()*Mathf.Pow(currentStage,3f/24);
        }
    }

    //关卡难度
    // 1行星小球存在数量
    // 2小球血量
    // 3小球生成频率
    // 4小球类型概率
    void OnRewardStopBallDead(object[] args)
    {
        RewardStopBallCom eCom = (RewardStopBallCom)args[0];

        RemoveTarget(eCom);
        destroyedBallNum++;

        // Score is half the max HP, rounded by Convert.ToInt64 to the nearest even integer on a
        // tie, and at least 1. Max HP 10 gives 5; max HP 1 gives 0.5, which rounds to 0 and is
        // raised to 1.
        long getScoreNum =System.Convert.ToInt64(eCom.GetMaxHp() * ADDSCORE_RATE);
        getScoreNum = getScoreNum > 1 ? getScoreNum : 1;
        totalScore += getScoreNum;

        // Random.Range with int bounds excludes the upper one, so 1 to 3 sprites; the callback
        // refreshes the panel totals.
        int fruitNumber = UnityEngine.Random.Range(1, 4);
        CreateSprite(GamePanel.GetEffectLayerTransform().InverseTransformPoint(eCom.transform.position),fruitNumber, eCom.GetColor(), () =>
        {
            pnl.SetTotalScoreAndCoin(totalScore,totalCoin);
        });

        // Since destroyedBallNum is cumulative and the threshold is stage*10, each stage needs 10
        // more kills: stage 2 at 10, stage 3 at 20, stage 4 at 30.
        if (destroyedBallNum >= destroyEnemyNumToNextStage)
        {
            currentStage++;
            SetDestroyEnemyNumToNextStage();
            SetCanExistBallNum();
            SetEnemyHp(); 
            SetIntervalTime();
            SetEnemyChestGap();
            SetEnemyProbability();
            // InitEnemyType runs last because it reads the probabilities just recomputed.
            InitEnemyType();
        }

        if (SaveStatic.GetVibrate())
        {
            VibationUtils.Vibrate(0.1f);
        }

    }

    protected override void OnEnemyDead(object[] args)
    {
        EnemyCom eCom = (EnemyCom)args[0];
        bool becausePlayer = (bool)args[1];
        // Only player kills score or advance the stage; every death still goes through
        // DestroyEnemy.
        if (becausePlayer)
        {
            destroyedBallNum++;
            long getScoreNum = System.Convert.ToInt64(eCom.GetMaxHP() * ADDSCORE_RATE);
            getScoreNum = getScoreNum > 1 ? getScoreNum : 1;
            totalScore += getScoreNum;

            int fruitNumber = UnityEngine.Random.Range(1, 4);
            CreateSprite(GamePanel.GetEffectLayerTransform().InverseTransformPoint(eCom.transform.position), fruitNumber, eCom.currentColor, () =>
            {
                pnl.SetTotalScoreAndCoin(totalScore,totalCoin);
            });

            if (destroyedBallNum >= destroyEnemyNumToNextStage)
            {
                currentStage++;
                SetDestroyEnemyNumToNextStage();
                SetCanExistBallNum();
                SetEnemyHp();
                SetIntervalTime();
                SetEnemyChestGap();
                SetEnemyProbability();
                InitEnemyType();
            }
        }
        DestroyEnemy(eCom, becausePlayer);
    }

    public override void DestroyEnemy(EnemyCom enemy, bool becausePlayer)
    {
        enemy.Dead(becausePlayer);

        // A RewardChapterBallCom is targeted through its stop balls, so those are removed instead
        // of the ball itself.
        if (enemy is RewardChapterBallCom) 
        {
            for(int i=0;i< enemy.stopBallList.Count; i++)
            {
                RemoveTarget(enemy.stopBallList[i]);
            }
        }
        else
        {
            RemoveTarget(enemy);
        }
        enemies.Remove(enemy);
        eColor color = enemy.GetColor();

        if (becausePlayer)
        {
            if (SaveStatic.GetVibrate())
            {
                VibationUtils.Vibrate(0.1f);
            }

            float weight = enemy.GetWeight();
            destroyedHP += enemy.GetMaxHP();
        }

        // Reward balls are only deactivated, keeping the object and its stop-ball list; other
        // enemies are destroyed.
        if (enemy is RewardChapterBallCom)
        {
            enemy.gameObject.SetActive(false);
        }
        else
        {
            GameObject.Destroy(enemy.gameObject);
        }
        return;

    }

    public override long GetChapterCoin()
    {
        // With totalScore 1200, 5*1.07^11 is about 10.52, plus 10, plus a random 5 to 24. A roll
        // of 5 gives 25.52, truncated to 25.
        return System.Convert.ToInt64((int)(ADD_SCORE_INIT * Mathf.Pow(1.07f, 1 + totalScore / 120f) + UnityEngine.Random.Range(5, 25) + totalScore / 120f));
    }

    private void SetCanExistBallNum()
    {
        // Equal to (5*stage+40)/9 rounded: stage 1 allows 5, stage 10 allows 10.
        canExistEnemyNum = Mathf.RoundToInt(currentStage * (5 / 9f) + 20 / 4.5f);
    }

    private void SetEnemyHp()
    {
        enemyHp = 10 * currentStage;
    }

    public override float GetChapterPercent()
    {
        // Returns the cumulative kill count, not a fraction.
        return destroyedBallNum * 1f;
    }

    
    private void SetDestroyEnemyNumToNextStage()
    {
        destroyEnemyNumToNextStage = currentStage * 10;
    }

    private void SetIntervalTime()
    {
        // Equals 2^(-(stage-1)/9), halving every nine stages: 1 at stage 1, 0.5 at stage 10.
        intervalTime = 1 / Mathf.Pow(Mathf.Pow(2, 1 / 9f), currentStage - 1);
    }

    private void SetEnemyChestGap()
    {
        // Int bounds with an exclusive max give 10 to 30, rerolled on every stage change.
        enemyChestGap = UnityEngine.Random.Range(10, 31);
    }

    private void SetEnemyProbability() 
    {
        eEnemyType_probability_small = 0.1f;

        // Normal falls from 0.8 at stage 1 to its 0.5 floor at stage 10, while elite rises from
        // 0.1 to its 0.2 cap over the same stages. Each group type reaches its 0.01 cap at stage
        // 10.
        eEnemyType_probability_normal =Mathf.Clamp(-1/30f * currentStage + 5 / 6f,0.5f,0.8f);

        eEnemyType_probability_elite =Mathf.Clamp(1 / 90f * currentStage + 0.8f / 9f,0.1f,0.2f);

        eEnemyType_probability_group1 = Mathf.Clamp(0.001f * currentStage, 0, 0.01f);

        eEnemyType_probability_group2 = Mathf.Clamp(0.001f * currentStage, 0, 0.01f);
    }

    public int GetEnemyId() 
    {
        // Requires InitEnemyType to have filled the pool; on an empty pool index 0 is out of
        // range.
        return enemyList[UnityEngine.Random.Range(0,enemyList.Count)];
    }

    public void InitEnemyType()
    {
        enemyList.Clear();

        // Each id of a type gets the full copy count, so two normal ids double the normal share.
        for (int i = 0; i < enemiesInChapter.Count; i++) 
        {
            eEnemyType enemyType = enemyFactory.GetEnemyType(enemiesInChapter[i]);
            switch (enemyType) 
            {
                case eEnemyType.Small:
                    // At stage 1, a small id gets 10 copies, a normal one 80 and an elite one 10.
                    // Group ids get none, because 0.1 rounds to 0.
                    for (int j = 0; j < Mathf.RoundToInt(eEnemyType_probability_small * 100);j++) 
                    {
                        enemyList.Add(enemiesInChapter[i]);
                    }
                    break;
                case eEnemyType.Normal:
                    for (int j = 0; j < Mathf.RoundToInt(eEnemyType_probability_normal * 100);j++) 
                    {
                        enemyList.Add(enemiesInChapter[i]);
                    }
                    break;
                case eEnemyType.Elite:
                    for (int j = 0; j < Mathf.RoundToInt(eEnemyType_probability_elite * 100);j++) 
                    {
                        enemyList.Add(enemiesInChapter[i]);
                    }
                    break;
                case eEnemyType.Group1:
                    for (int j = 0; j < Mathf.RoundToInt(eEnemyType_probability_group1 * 100);j++) 
                    {
                        enemyList.Add(enemiesInChapter[i]);
                    }
                    break;
                case eEnemyType.Group2:
                    for (int j = 0; j < Mathf.RoundToInt(eEnemyType_probability_group2 * 100);j++) 
                    {
                        enemyList.Add(enemiesInChapter[i]);
                    }
                    break;
            }
        }
    }

    public override void WaitGame()
    {
        ChangeState(new ChapterWaitGameState(this));
    }

    public override void StartGame()
    {
        ChangeState(new EndlessChapterStartGameState(this));
    }

    public override void EndGame(bool isWin)
    {
        if (GetCurrentState() is ChapterEndGameState)
            return;
        // Both the Unity time scale and the enemy time scale return to 1 before the end state
        // starts, so it runs at normal speed.
        Time.timeScale = 1f;
        MonoSingleton<TimeScaleStatic>.inst.SetEnemyTimeScale(1);
        ChangeState(new EndlessChapterEndGameState(this,isWin));
        finishGame = true;
    }

    public override void Dispose()
    {
        // Unsubscribes the stop-ball listener added in Awake.
        base.Dispose();
        RemoveListener();
    }
}
