/*
 * Runs the reward chapter from setup to its timed end. Enter places the player plane and color
 * station, copies the chapter's enemy ids and counts, opens the info panel and enables
 * touch-driven time scale. Play starts only after the continue press and the warning tip. Then
 * group-type ids spawn as groups under a new parent, and the other ids form the pool for random
 * spawns. Each unpaused frame spawns enemies, recycles escaped ones, retargets the plane, drops
 * off-screen bullets and advances the timer until the chapter time runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PririTo;

public class RewardChapterStartGameState : BaseState
{
    private RewardChapterCom chapter;
    private Dictionary<int, int> enemiesInChapter;
    private GameObject rewardParent;
    private bool startCreateEnemy = false;
    private float lastCreateEnemyTime;
    private float createEnemyCD;
    private int createdEnemy = 0;
    private List<int> normalEnemyList;
    private List<IHitable> enemyList;
    /// <summary>
    /// Enemies that left the screen wait here to be respawned with the same id, hp, color and
    /// flags, ahead of any new enemy.
    /// </summary>
    private List<EnemyAttr> readyToCreateEnemies = new List<EnemyAttr>();

    private ChapterTouchTimeScaleControl timeScaleControl;

    /// <summary>
    /// New enemies get the model's per-type HP divided by this value. For example, 300 becomes 10.
    /// </summary>
    private const float ENEMY_HP_REDUCE_RATE = 30f;

    public RewardChapterStartGameState(RewardChapterCom r)
    {
        chapter = r;
    }

    public override void Enter()
    {
        CreatePlayer();
        CreateColorStation();
        // InitData creates the lists that StartShowReward later fills, so it must have run before
        // the press handler that InitPanel registers can lead there.
        InitData();
        InitPanel();
        InitTimeScaleControl();
    }

    private void InitTimeScaleControl()
    {
        timeScaleControl = new ChapterTouchTimeScaleControl();
        timeScaleControl.SetEnable(true);
        ChapterTouchTimeScaleControl.canChangeTimeScale = true;
    }

    public override void Execute()
    {
        if (TimeScaleStatic.IsGamePause())
        {
            return;
        }

        CreateEnemy();
        RefreshEnemies();
        RefreshPlaneTarget();
        RefreshBullets();
        RefreshProgress();
    }

    private void RefreshProgress()
    {
        // canNotPlaying stays set until StartShowReward clears it. The timer therefore waits for
        // play to start and stops after the end.
        if (chapter.canNotPlaying) return;

        float t = Time.time - chapter.startTime;
        // Example: with totalChapterTime 60, 15 seconds in gives progress 0.25 and 45 seconds of
        // reward time left.
        chapter.progress = t / chapter.totalChapterTime;
        chapter.ChangeProgressType();
        chapter.RefreshRewardTime(chapter.totalChapterTime - t);
        if (chapter.progress >= 1)
        {
            chapter.RefreshRewardTime(0);
            chapter.canNotPlaying = true;
            EndGame();
        }
    }

    private void CreatePlayer()
    {
        chapter.AddPlane(SaveStatic.GetCurrentPlaneId(), new Vector3(0, -40));
    }

    private void CreateColorStation()
    {
        chapter.CreateColorStation(chapter.GetChapterColors(), Vector3.zero);
    }

    private void InitData()
    {
        enemiesInChapter = new Dictionary<int, int>(chapter.model.GetChapterEnemiesIdsAndCount());

        // The spawn delay is re-rolled after every spawn, so gaps vary between 0.3 and 0.5.
        createEnemyCD = UnityEngine.Random.Range(0.3f, 0.5f);
        normalEnemyList = new List<int>();
        enemyList = new List<IHitable>();
    }

    private void InitPanel()
    {
        chapter.pnl = Mgr.uiMgr.Add<GameInfoPanel>();
        chapter.pnl.RegistClickToContinue(OnPress);
    }

    private void OnPress()
    {
        chapter.planeCom.FlyAndAtk();
        chapter.pnl.ShowContinueButton(false);
        // warningTip
        chapter.pnl.ShowWarnningTip(eChapterType.Reward, StartShowReward);
    }

    private void StartShowReward()
    {
        chapter.startTime = Time.time;
        chapter.canNotPlaying = false;

        // 掌控通关关卡--->第一类，收集敌人并生成--->第二类，使用小怪群，产出一大波小怪
        rewardParent = new GameObject();   // 第二类小怪群需要的父物体
        rewardParent.transform.SetParent(chapter.gamePanelCom.objectLyr);
        rewardParent.name = "RewardChapter";
        rewardParent.Reset();

        // Group1 and Group2 ids spawn at once as groups of their count. Other ids only join the
        // random pool, and their counts are not used as spawn counts.
        foreach (var item in enemiesInChapter)
        {
            eEnemyType type = chapter.enemyFactory.GetEnemyType(item.Key);
            if (type == eEnemyType.Group1 || type == eEnemyType.Group2)
            {
                AddEnemyGroup(item.Key, item.Value, rewardParent);
            }
            else 
            {
                normalEnemyList.Add(item.Key);
            }
        }

        StartToCreateEnemy();
    }

    private void StartToCreateEnemy()
    {
        startCreateEnemy = true;
    }

    protected virtual void CreateEnemy()
    {
        if (startCreateEnemy)
        {
            // Spawning goes on while HP budget is left in lastEnemyHP or escaped enemies wait to
            // return. New enemies spend that budget by their HP, and respawns don't spend it.
            if (chapter.lastEnemyHP > 0 || readyToCreateEnemies.Count > 0)
            {
                // A spawn also needs free room on screen and the delay since the last spawn to
                // have passed.
                if (chapter.GetCanCreateEnemyInScreenNum() > 0 && MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - lastCreateEnemyTime >= createEnemyCD)
                {
                    createEnemyCD = UnityEngine.Random.Range(0.3f, 0.5f);
                    lastCreateEnemyTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
                    // readyToCreate的敌人意味着会生成跟死亡的小怪一样的小怪，第一波小怪时不会有
                    if (readyToCreateEnemies.Count > 0)
                    {
                        // The queue is first in, first out. The oldest escaped enemy returns at a
                        // new random birth position with its saved state, and this ends the
                        // frame's spawning.
                        EnemyAttr readyCreateEnemy = readyToCreateEnemies[0];
                        EnemyCom enemy = chapter.AddEnemy(
                            readyCreateEnemy.id, 
                            GamePanel.GetEnemyRandomBirthPos(), 
                            readyCreateEnemy.beCounted, 
                            readyCreateEnemy.hasChest, 
                            readyCreateEnemy.color, 
                            readyCreateEnemy.hp, 
                            readyCreateEnemy.maxHp);
                        enemyList.Add(enemy);
                        readyToCreateEnemies.Remove(readyCreateEnemy);
                        return;
                    }

                    createdEnemy++;
                    bool hasChest = false;
                    if (hasChest)
                    {
                        createdEnemy = 0;
                    }

                    // The pool is empty when every chapter id is a group type, and then only
                    // respawns occur.
                    if (normalEnemyList.Count <= 0)
                    {
                        return;
                    }

                    int index = Random.Range(0, normalEnemyList.Count);
                    int enemyId = normalEnemyList[index];
                    EnemyModel model = DicStatic.GetEnemyById(enemyId);
                    // The color is picked uniformly from the chapter's colors.
                    eColor color = chapter.GetChapterColors()[Random.Range(0, chapter.GetChapterColors().Count)];
                    float setHP = chapter.model.GetOneEnemyHP(model.GetEnemyType()) / ENEMY_HP_REDUCE_RATE;
                    if (setHP != -1)
                    {
                        // Fresh spawns are always counted, and their HP is taken off the remaining
                        // budget.
                        var realEnemy = chapter.AddEnemy(enemyId, GamePanel.GetEnemyRandomBirthPos(), true, hasChest, color, setHP, setHP);
                        enemyList.Add(realEnemy);
                        chapter.lastEnemyHP -= realEnemy.GetHP();
                    }
                    else
                    {
                        var realEnemy = chapter.AddEnemy(enemyId, GamePanel.GetEnemyRandomBirthPos(), true, hasChest, eColor.All, -1, -1);
                        enemyList.Add(realEnemy);
                        chapter.lastEnemyHP -= realEnemy.GetHP();
                    }
                }
            }
        }
    }

    protected virtual void RefreshEnemies()
    {
        for (int i = 0; i < chapter.enemies.Count; i++)
        {
            // Ball enemies are never recycled by this loop.
            if (chapter.enemies[i] is RewardChapterBallCom )
            {
                continue;
            }

            if (chapter.enemies[i].NotNull() && GamePanel.IsOutOfScreen(chapter.enemies[i].transform.localPosition))
            {
                // The enemy's own out-of-screen flag guards this step, and the branch below clears
                // that flag while the enemy is on screen. The escaped enemy's state is queued for
                // respawn, and OnEnemyDead is raised with false.
                if (!chapter.enemies[i].IsOutOfScreen())
                {
                    EnemyCom enemy = chapter.enemies[i];
                    enemyList.Remove(enemy);
                    readyToCreateEnemies.Add(new EnemyAttr(enemy.GetID(), enemy.GetHP(), enemy.GetColor(), enemy.GetMaxHP(), enemy.HasChest(), enemy.IsBeCounted()));
                    EvtDispatcher.Trigger(Events.OnEnemyDead, chapter.enemies[i], false);
                }
            }
            else if (chapter.enemies[i].NotNull())
            {
                chapter.enemies[i].SetIsOutOfScreen(false);
            }
        }
    }

    private void AddEnemyGroup(int enemyId, int groupCount, GameObject g)
    {
        // Every group id shares the parent g, so rewardChapter ends up as the component from the
        // last call.
        var group = g.GetMissingComponent<GroupControlCom>();
        chapter.AddEnemyGroup(enemyId, groupCount, g);
        chapter.rewardChapter = group;
    }

    protected virtual void RefreshPlaneTarget()
    {
        // Without a group, this leaves the plane's targets, nearest target and target list as they
        // were.
        if (chapter.rewardChapter == null)
        {
            // 不是reward关卡的逻辑判断
            return;
        }

        float minDis = float.MaxValue;
        IHitable target = null;
        IHitable nearestTarget = null;
        eColor planeColor = chapter.planeCom.GetColor();
        // The target list is rebuilt each frame from spawned enemies plus the stop balls that are
        // active in the hierarchy.
        chapter.targets.Clear();
        chapter.targets.AddRange(enemyList);
        for (int i = 0; i < chapter.rewardChapter.stopBallComList.Count; i++)
        {
            if (chapter.rewardChapter.stopBallComList[i].gameObject.activeInHierarchy)
            {
                chapter.targets.Add(chapter.rewardChapter.stopBallComList[i]);
            }
        }
        // Only hittable targets whose color the plane can shoot count. Within atkRange + 100, a
        // target can become the nearest one. Within atkRange, it also becomes the attack target,
        // so the final target is the nearest one if that is in range, else null. Example: with
        // atkRange 200, a lone enemy at 250 is nearest but not the target.
        for (int i = 0; i < chapter.targets.Count; i++)
        {
            var t = chapter.targets[i];
            if (t.CanHit() && GameStatic.IsColorCanShoot(planeColor,t.GetColor()))
            {
                var distance = Vector3.Distance(t.GetLocalPos(), chapter.planeCom.transform.localPosition);
                if (distance < minDis && distance < chapter.planeCom.GetAtkRange() + 100)
                {
                    minDis = distance;
                    nearestTarget = chapter.targets[i];
                    if (distance < chapter.planeCom.GetAtkRange())
                    {
                        minDis = distance;
                        target = chapter.targets[i];
                    }
                }
            }
        }
        chapter.planeCom.SetNearestTarget(nearestTarget);
        chapter.planeCom.SetTarget(target);
        chapter.planeCom.SetTargetList(chapter.targets);
    }

    protected virtual void RefreshBullets()
    {
        for (int i = 0; i < chapter.bullets.Count; i++)
        {
            // Plane bullets past the screen edge are disposed, and those on screen get their
            // out-of-screen flag cleared.
            if (GamePanel.IsOutOfScreen(chapter.bullets[i].transform.localPosition))
            {
                chapter.DisposeBullet(chapter.bullets[i]);
            }
            else
            {
                chapter.bullets[i].isOutOfScreen = false;
            }
        }

        // Retinue bullets are only disposed and carry no flag reset.
        for (int i = 0; i < chapter.retinueBullets.Count; i++)
        {
            if (GamePanel.IsOutOfScreen(chapter.retinueBullets[i].transform.localPosition))
            {
                chapter.DisposeRetinueBullet(chapter.retinueBullets[i]);
            }
        }
    }

    private void EndGame()
    {
        chapter.EndGame(true);
    }

    public override void Exit()
    {
        // chapter is cleared first, so nothing after it may use the chapter. timeScaleControl
        // comes from Enter, so Exit assumes Enter ran.
        chapter = null;
        timeScaleControl.Dispose();
        if (rewardParent != null)
        {
            UnityEngine.Object.Destroy(rewardParent);
        }
        Mgr.uiMgr.Close<GameInfoPanel>();
    }
}
