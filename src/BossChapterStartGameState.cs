/*
 * Drives a boss chapter from setup to victory. Enter places the plane and the color station,
 * copies the chapter's enemy ids, opens the info panel and enables touch time-scale control.
 * Nothing else happens until the player presses to continue. That press sends the plane attacking
 * and shows the boss warning, and the warning's callback spawns the boss and sets started. From
 * then on, each unpaused frame checks for the win and, until the win is reached, drops escaped
 * enemies, picks the plane's targets and disposes off-screen bullets.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossChapterStartGameState : BaseState
{
    BossChapterCom chapter;

    bool finished;
    bool started;

    ChapterTouchTimeScaleControl timeScaleControl;

    public BossChapterStartGameState(BossChapterCom c)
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

    public override void Execute()
    {
        if (TimeScaleStatic.IsGamePause())
        {
            return;
        }

        if (started)
        {
            CheckWin();
            if (!finished)
            {
                RefreshEnemies();
                RefreshPlaneTarget();
                RefreshBullets();
            }
        }
    }

    void CheckWin()
    {
        // A missing boss counts as defeated, just like a dead one. This check runs only after
        // started is set, which is the moment StartShowBoss assigns the boss.
        if(chapter.boss == null || (chapter.boss!=null && chapter.boss.IsDead()))
        {
            Debug.Log("胜利");
            // Setting finished here keeps Execute from running the refresh calls in this same
            // frame.
            finished = true;
            chapter.EndGame(true);
        }
   
    }

    void CreatePlayer()
    {
        chapter.AddPlane(SaveStatic.GetCurrentPlaneId(), new Vector3(0, -40, 0));
    }

    void CreateColorStation()
    {
        chapter.CreateColorStation(chapter.GetChapterColors(), new Vector3(0, -200, 0));
    }
     
    List<int> enemiesInChapter = new List<int>();

    void InitData()
    {
        enemiesInChapter.AddRange(chapter.model.GetChapterEnemiesIds());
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
        // The boss is not created here; StartShowBoss runs as the callback of the warning tip.
        chapter.pnl.ShowWarnningTip(eChapterType.Boss, StartShowBoss);
    }

    void StartShowBoss()
    {
        // The boss id is drawn at random from the chapter's enemy list, and the result is cast to
        // BaseBossCom, so each id in that list has to produce a boss component.
        chapter.boss = (BaseBossCom)chapter.AddEnemy(enemiesInChapter[Random.Range(0, enemiesInChapter.Count)], GetBossBirthPos(), true, false);
        chapter.canHitBoss =true;
        // Targets are cleared so that RefreshPlaneTarget refills the list from the boss's hit
        // points.
        chapter.targets.Clear();

        started = true;
    }

    Vector3 GetBossBirthPos()
    {
        return new Vector3(0, Screen.height / 2f, 0);
    }

    protected virtual void RefreshEnemies()
    {
        for (int i = 0; i < chapter.enemies.Count; i++)
        {
            if (GamePanel.IsOutOfScreen(chapter.enemies[i].transform.localPosition))
            {
                // Only enemies not already flagged as out of screen raise OnEnemyDead, with false
                // as the second argument. An enemy seen on screen again has its flag cleared.
                if (!chapter.enemies[i].IsOutOfScreen())
                {
                    EvtDispatcher.Trigger(Events.OnEnemyDead, chapter.enemies[i], false);
                }
            }
            else
            {
                chapter.enemies[i].SetIsOutOfScreen(false);
            }
        }
    }

    protected virtual void RefreshPlaneTarget()
    {
        if (chapter.boss != null)
        {
            float minDis = float.MaxValue;
            IHitable target = null;
            IHitable nearestTarget = null;

            eColor color = chapter.planeCom.GetColor();

            // Hit points for the plane's current color are merged into targets without duplicates,
            // so the list accumulates across color changes rather than being rebuilt.
            for (int i = 0; i < chapter.boss.GetHitPoints(color).Count; i++)
            {
                if (!chapter.targets.Contains(chapter.boss.GetHitPoints(color)[i]))
                {
                    chapter.targets.Add(chapter.boss.GetHitPoints(color)[i]);
                }
            }

            for (int i = 0; i < chapter.targets.Count; i++)
            {
                if (chapter.targets[i].CanHit() && GameStatic.IsColorCanShoot(color, chapter.targets[i].GetColor()))
                {
                    //计算实际的距离  本该是飞机跟小兵的距离+小兵的半径,但小兵的半径是根据大小浮动的
                    //先获得小兵的实际半径   waitToHit.GetRadius() * waitToHit.GetGameObject().transform.localScale.x
                    //创建数学上的距离Mathf.Clamp(Vector3.Distance(waitToHit.GetLocalPos(), localPosition), 0, float.MaxValue)
                    //减去以后得到现实中的距离Mathf.Clamp(辨别距离 - 实际半径, 0, float.MaxValue)
                    float dis = Mathf.Clamp(Vector3.Distance(chapter.targets[i].GetLocalPos(), chapter.planeCom.transform.localPosition) - chapter.targets[i].GetRadius() * chapter.targets[i].GetGameObject().transform.localScale.x,
                        0, float.MaxValue);
                    // A candidate within attack range plus 100 can become the nearest target, and
                    // one inside attack range also becomes the firing target. With a range of 200,
                    // a hit point 250 away is only the nearest, while one 150 away is both.
                    // Because the closest candidate wins, target is set only when the nearest one
                    // lies in range.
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
    }


    protected virtual void RefreshBullets()
    {
        for (int i = 0; i < chapter.bullets.Count; i++)
        {
            // Off-screen main bullets are disposed and the rest have isOutOfScreen reset. Retinue
            // bullets are only disposed, with no flag to reset.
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
