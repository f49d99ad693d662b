/*
 * Runs a normal chapter. EnemyAttr snapshots an enemy so that one leaving the screen can be
 * spawned again with the same id, health, color, chest and counted flag. On Enter the state sets
 * up the plane, the color station, the panel and touch time-scale control, and it starts spawning
 * once the player presses to continue. After that, each unpaused frame requeues escaped enemies,
 * picks targets for both weapons, disposes off-screen bullets, rotates the enemy color, spawns,
 * and checks for the win. Spawning draws on chapter.lastEnemyHP as a shared health budget.
 */
using System.Collections.Generic;
using PririTo;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// hp and maxHp are stored separately so that a damaged enemy comes back with only its remaining
/// health.
/// </summary>
public class EnemyAttr
{
    public bool hasChest;
    public bool beCounted;
    public int id;
    public float hp;
    public eColor color;
    public float maxHp;
    public GameObject enemyObj;

    public EnemyAttr(int i, float h, eColor c, float mh, bool hc, bool bc, GameObject g = null)
    {
        id = i;
        hp = h;
        color = c;
        maxHp = mh;
        hasChest = hc;

        enemyObj = g;
        beCounted = bc;
    }
}
public class ChapterStartGameState : BaseState
{
    public const float MULTI_ATK_RANGE = 3f;

    ChapterCom chapter;

    bool startCreateEnemy;
    float lastCreateEnemyTime;
    float createEnemyCD;

    float enemyChestGapSec;
    float lastCreatChestTime;

    int createdEnemy = 0;

    float lastChangeColorTime;
    eColor currentEnemyColor;

    ChapterTouchTimeScaleControl timeScaleControl;

    public ChapterStartGameState(ChapterCom c)
    {
        this.chapter = c;
    }

    public override void Enter()
    {
        CreatePlayer();
        CreateColorStation();
        InitData();
        InitPanel();
        InitTimeScaleControl();
    }

    void InitTimeScaleControl()
    {
        timeScaleControl = new ChapterTouchTimeScaleControl();
        timeScaleControl.SetEnable(true);

        ChapterTouchTimeScaleControl.canChangeTimeScale = true;
    }

    void InitPanel()
    {
        chapter.pnl = Mgr.uiMgr.Add<GameInfoPanel>();
        chapter.pnl.RegistClickToContinue(OnPress);
    }

    void OnPress()
    {
        chapter.planeCom.FlyAndAtk();
        chapter.pnl.ShowContinueButton(false);

        StartToCreateEnemy();
    }

    void CreatePlayer()
    {
        chapter.AddPlane(SaveStatic.GetCurrentPlaneId(), new Vector3(0, -40, 0));
    }

    void CreateColorStation()
    {
        chapter.CreateColorStation(chapter.GetChapterColors(), Vector3.zero);
    }

    void StartToCreateEnemy()
    {
        startCreateEnemy = true;
    }

    List<int> enemiesInChapter = new List<int>();

    List<EnemyAttr> readyToCreateEnemies = new List<EnemyAttr>();

    void InitData()
    {
        // Resets the shared enemy speed multiplier to 1. It also starts the chest timer here, so
        // no chest appears until one full gap has passed since Enter.
        AppStatic.enemySpeedPlus = 1;
        lastCreatChestTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();

        enemyChestGapSec = chapter.model.GetChestAppearSec();

        createEnemyCD = chapter.model.GetEnemyCD();

        enemiesInChapter.AddRange(chapter.model.GetChapterEnemiesIds());

         
    }

    public override void Execute()                  
    {
        if (TimeScaleStatic.IsGamePause())
        {
            return;
        }

        // Order matters within a frame. Escaped enemies are queued before CreateEnemy runs, the
        // color is chosen before the first spawn, and CheckIfWin runs last, so an enemy that
        // escaped this frame already blocks the win.
        RefreshEnemies();
        RefreshPlaneTarget();
        RefreshSecondTarget();
        RefreshBullets();
        CheckIfChangeColor();
        CreateEnemy();
        CheckIfWin();

    }

    void CheckIfWin()
    {
        if (chapter.GetChapterPercent() >= 1 && readyToCreateEnemies.Count == 0 && chapter.enemies.Count == 0)
        {
            chapter.EndGame(true);
        }

    }

    protected virtual void CreateEnemy()
    {
        if (startCreateEnemy)
        {
            // Spawning continues while health budget remains or requeued enemies are waiting.
            // Requeued enemies go first, oldest first, and they do not draw on the budget because
            // their health was subtracted when they first spawned.
            if (chapter.lastEnemyHP > 0 || readyToCreateEnemies.Count>0)
            {
                if (chapter.GetCanCreateEnemyInScreenNum() > 0)
                {
                    // createEnemyCD is measured in game time, and lastCreateEnemyTime starts at 0.
                    if (MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - lastCreateEnemyTime >= createEnemyCD)
                    {
                        lastCreateEnemyTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
                        if (readyToCreateEnemies.Count > 0)
                        {
                            EnemyAttr attr = readyToCreateEnemies[0];

                            chapter.AddEnemy(attr.id, GamePanel.GetEnemyRandomBirthPos(), attr.beCounted, attr.hasChest, attr.color, attr.hp, attr.maxHp);

                            readyToCreateEnemies.Remove(attr);
                        }
                        else
                        {
                            createdEnemy++;
                            bool thisChest = false;

                            // Only a newly created enemy can receive a chest, once per chest gap.
                            // Requeued enemies keep their own flag.
                            if (MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - lastCreatChestTime > enemyChestGapSec)
                            {
                                lastCreatChestTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
                                thisChest = true;
                            }

                            if (thisChest)
                            {
                                createdEnemy = 0;
                            }

                            int enemyId = enemiesInChapter[Random.Range(0, enemiesInChapter.Count)];

                            EnemyModel em = DicStatic.GetEnemyById(enemyId);

                            // When the remaining budget is smaller than one standard enemy of this
                            // type, the enemy gets exactly the remainder as both current and max
                            // health; otherwise -1 is passed. Either way, the budget shrinks by
                            // the health the enemy actually has. For example, with a budget of 30
                            // and a standard of 50, the enemy spawns with 30 and the budget
                            // reaches 0. With a budget of 120, it spawns with its own health and
                            // 120 drops by that amount.
                            float thisHP = chapter.lastEnemyHP - chapter.model.GetOneEnemyHP(em.GetEnemyType()) < 0 ? chapter.lastEnemyHP : -1;

                            if (thisHP != -1)
                            {
                                EnemyCom enemy = chapter.AddEnemy(enemyId, GamePanel.GetEnemyRandomBirthPos(), true, thisChest, currentEnemyColor, thisHP, thisHP);


                                chapter.lastEnemyHP -= enemy.GetHP();
                            }
                            else
                            {
                                EnemyCom enemy = chapter.AddEnemy(enemyId, GamePanel.GetEnemyRandomBirthPos(), true, thisChest, currentEnemyColor, -1, -1);
                                chapter.lastEnemyHP -= enemy.GetHP();
                            }
                        }
                       

                    }
                }
              
            }
        }
    }

    void CheckIfChangeColor()
    {
        // A zero lastChangeColorTime forces a pick on the first frame, so a color is chosen before
        // anything spawns.
        if (lastChangeColorTime == 0 || MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - lastChangeColorTime >= chapter.model.GetChangeColorGapSec())
        {
            List<eColor> colors = chapter.GetChapterColors();

            if (colors.Count > 1)
            {
                // With two or more chapter colors, the new color is drawn excluding the current
                // one; with a single color, that color is reused.
                currentEnemyColor = RandomUtils.GetRandExcept<eColor>(chapter.GetChapterColors(), currentEnemyColor);
            }
            else
            {
                currentEnemyColor = colors[0];
            }
            lastChangeColorTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
        }
    }

    protected virtual void RefreshEnemies()
    {
        for(int i = 0;i<chapter.enemies.Count;i++)
        {
            if(chapter.enemies[i]!=null && GamePanel.IsOutOfScreen(chapter.enemies[i].transform.localPosition))
            {
                if (!chapter.enemies[i].IsOutOfScreen())
                {
                    EnemyCom com = chapter.enemies[i];

                    // The snapshot keeps current health, so an enemy damaged before escaping
                    // returns with the same damage. OnEnemyDead is then raised with false.
                    readyToCreateEnemies.Add(new EnemyAttr(com.GetID(), com.GetHP(), com.GetColor(), com.GetMaxHP(), com.HasChest(), com.IsBeCounted(), null));

                    EvtDispatcher.Trigger(Events.OnEnemyDead, chapter.enemies[i], false);
                }
            }
            else if (chapter.enemies[i] != null)
            {
                chapter.enemies[i].SetIsOutOfScreen(false);
            }
        }
    }

    protected virtual void RefreshPlaneTarget()
    {
        float minDis = float.MaxValue;
        IHitable target = null;
        IHitable nearestTarget = null;

        eColor color = chapter.planeCom.GetColor();

        for (int i = 0; i < chapter.targets.Count; i++)
        {
            if ( chapter.targets[i].CanHit() && GameStatic.IsColorCanShoot(color, chapter.targets[i].GetColor()))
            {
                //计算实际的距离  本该是飞机跟小兵的距离+小兵的半径,但小兵的半径是根据大小浮动的
                //先获得小兵的实际半径   waitToHit.GetRadius() * waitToHit.GetGameObject().transform.localScale.x

                float dis = Vector3.Distance(chapter.targets[i].GetLocalPos(), chapter.planeCom.transform.localPosition) - chapter.targets[i].GetRadius() * chapter.targets[i].GetGameObject().transform.localScale.x;
                // Unlike the boss chapter, the distance here is not clamped. It goes negative when
                // the plane is inside a target's scaled radius, which still ranks that target as
                // nearest. The range rule is the same: within range plus 100 for nearest, within
                // range for the firing target.
                if (dis < minDis && dis < chapter.planeCom.GetAtkRange() + 100)
                {
                    minDis = dis;
                    nearestTarget = chapter.targets[i];

                    if (dis < chapter.planeCom.GetAtkRange())
                    {
                        minDis = dis;
                        target = chapter.targets[i];
                    }
                }
              
            }
        }
        chapter.planeCom.SetNearestTarget(nearestTarget);
        chapter.planeCom.SetTarget(target);
        chapter.planeCom.SetTargetList(chapter.targets);
    }

    protected virtual void RefreshSecondTarget()
    {
        if ((chapter.planeCom.secondWeapon.NotNull()))
        {
            float minDis = float.MaxValue;
            IHitable target = null;

            eColor color = chapter.planeCom.secondWeapon.GetColor();

            for (int i = 0; i < chapter.targets.Count; i++)
            {
                // The second weapon skips the main weapon's current target and ranks by centre
                // distance without the radius. It picks the closest other target within attack
                // range, or null if there is none.
                if (chapter.targets[i] != chapter.planeCom.mainWeapon.GetTarget())
                {
                    if (chapter.targets[i].CanHit() && GameStatic.IsColorCanShoot(color, chapter.targets[i].GetColor()))
                    {
                        float dis = Vector3.Distance(chapter.targets[i].GetLocalPos(), chapter.planeCom.transform.localPosition);
                        if (dis < chapter.planeCom.GetAtkRange() && dis < minDis)
                        {
                            minDis = dis;
                            target = chapter.targets[i];
                        }
                    }
                }
            }

            chapter.planeCom.SetSecondTarget(target);
        }
        
    }

    protected virtual void RefreshBullets()
    {
        for (int i = 0; i < chapter.bullets.Count; i++)
        {
            if (GamePanel.IsOutOfScreen(chapter.bullets[i].transform.localPosition))
            {
                chapter.DisposeBullet(chapter.bullets[i]);
            }
            else
            {
                chapter.bullets[i].isOutOfScreen = false;
            }
        }

        for (int i = 0; i < chapter.retinueBullets.Count; i++)
        {
            if (GamePanel.IsOutOfScreen(chapter.retinueBullets[i].transform.localPosition))
            {
                chapter.DisposeRetinueBullet(chapter.retinueBullets[i]);
            }
        }
    }

    public override void Exit()
    {

        chapter = null;

        timeScaleControl.Dispose();

        Mgr.uiMgr.Close<GameInfoPanel>();


    }

  
}
