/*
 * Drives the first tutorial chapter through steps tracked in currentTutorial. In step 1, closing
 * the panel lets the craft fly and shows a hand hint; once the craft turns red, the state waits
 * one second and starts step 2. Step 2 makes the craft invincible, spawns ten red or blue enemies
 * and swaps in a two-colour station. The chapter ends as won when no enemy remains. Touch events,
 * listened to from Enter until Exit, hide the step-1 panels.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tutorial1ChapterStartState: BaseState
{
    Tutorial1ChapterCom chapter;

    List<int> enemiesInChapter = new List<int>();

    /// <summary>
    /// Holds 0 before step 1 closes, 1 while the player must turn red, -1 during the pause before
    /// step 2, and 2 or 3 afterwards.
    /// </summary>
    int currentTutorial;

    public ColorTutorialPanel tutorialPnl;

    public Tutorial1ChapterStartState(Tutorial1ChapterCom c)
    {
        chapter = c;
    }

    override public void Enter()
    {
        InitData();
        InitEvent();

        CreatePlayer();
        CreateColorStation();
        InitPanel();

        Mgr.analyMgr.TutorialStart();

        StartTutorial1();
    }

    void InitData()
    {
        enemiesInChapter.AddRange(chapter.model.GetChapterEnemiesIds());
    }

    void InitEvent()
    {
        EvtDispatcher.AddListener(Events.OnTouchStart, OnTouchStart);
    }

    void InitPanel()
    {
        tutorialPnl = Mgr.uiMgr.Add<ColorTutorialPanel>();
    }

    void OnTouchStart(params object[] args)
    {
        if (currentTutorial == 1)
        {
            // A touch during step 1 hides the hand hint along with any other tutorial panel.
            tutorialPnl.HideAll();
        }
    }

    void StartTutorial1()
    {
        chapter.planeCom.Idle();
        tutorialPnl.ShowTutorial1();
        // The close callback starts step 1's play phase; currentTutorial stays 0 until then.
        tutorialPnl.onClickCloseCb = OnFinish1;
    }

    void StartTutorial2()
    {
        chapter.planeCom.BuffInvincible(-1);
        chapter.planeCom.Idle();
        currentTutorial = 2;

        for (int i = 0; i < 10; i++)
        {
            CreateOnEnemy(new List<eColor> { eColor.Blue, eColor.Red});
        }

        ChangeColorStateColor();

        tutorialPnl.ShowTutorial2();
        // Closing the step-2 panel releases the craft and closes the tutorial panel.
        tutorialPnl.onClickCloseCb = OnFinish3;
    }

    void StartTutorial3()
    {
        chapter.planeCom.Idle();
        currentTutorial = 3;

        for (int i = 0; i < 10; i++)
        {
            CreateOnEnemy(new List<eColor> { eColor.Blue, eColor.Red});
        }

        tutorialPnl.ShowTutorial3();

        chapter.planeCom.skill.AddDeltaTime();
        chapter.planeCom.skill.AddDeltaTime();
        chapter.planeCom.skill.AddDeltaTime();
        chapter.planeCom.skill.AddDeltaTime();
        chapter.planeCom.skill.AddDeltaTime();
        chapter.planeCom.skill.AddDeltaTime();
        chapter.planeCom.skill.AddDeltaTime();

        tutorialPnl.onClickCloseCb = OnFinish3;
    }

    void OnFinish1()
    {
        // The craft starts flying 0.1 s after the panel closes.
        SupportBehavior.inst.AddCbAfter(0.1f, ()=> {
            chapter.planeCom.FlyAndAtk();
        });
        currentTutorial = 1;
        tutorialPnl.HideAll();
        tutorialPnl.ShowHandTutorial();
    }

    void OnFinish2()
    {
        SupportBehavior.inst.AddCbAfter(0.1f, ()=> {
            chapter.planeCom.FlyAndAtk();
        });
        tutorialPnl.HideAll();
    }

    void OnFinish3()
    {
        chapter.planeCom.FlyAndAtk();

        Mgr.uiMgr.Close<ColorTutorialPanel>(false);
    }

    void CreatePlayer()
    {
        // The craft starts at (0, -300), lower than in the endless chapter, and stays idle until
        // step 1's panel closes.
        chapter.AddPlane(SaveStatic.GetCurrentPlaneId(), new Vector3(0, -300f, 0f));

        chapter.planeCom.Idle();
    	// The craft starts blue and the first station holds only red, so the check in Execute
    	// passes once the station has recoloured the craft red.
    	chapter.planeCom.SetColor(eColor.Blue);
    }

    void CreateColorStation()
    {
        chapter.CreateColorStation(new List<eColor> { eColor.Red }, Vector3.zero);
    }

    void ChangeColorStateColor()
    {
        chapter.CreateColorStation(new List<eColor> {eColor.Red, eColor.Blue}, Vector3.zero);
    }

    override public void Execute()
    {
        // -1 stops all processing, so the step-2 transition below is scheduled only once and
        // nothing refreshes during the one-second pause.
        if (currentTutorial >= 0)
        {
            if (currentTutorial == 1)
            {
                if (chapter.planeCom.GetColor() == eColor.Red)
                {
                    currentTutorial = -1;
                    SupportBehavior.inst.AddCbAfter(1, StartTutorial2);
                }
            }
            else
            {
                // Values 0, 2 and 3 all run the refresh passes; only step 2 checks for victory.
                if (currentTutorial == 2)
                {
                    if (chapter.enemies.Count == 0)
                    {
                        CheckIfWin();
                    } 
                }

                RefreshEnemies();
                RefreshPlaneTarget();
                RefreshBullets();
            }
        }
    }

    void CreateOnEnemy(List<eColor> colors)
    {
        // Expects a non-empty id list; the colour is picked uniformly from those given.
        var eId = enemiesInChapter[Random.Range(0, enemiesInChapter.Count)];
        chapter.AddEnemy(eId, GamePanel.GetEnemyRandomBirthPos(), true, false, colors[Random.Range(0, colors.Count)]);

    }

    virtual protected void RefreshEnemies()
    {
    	for (int i = 0; i < chapter.enemies.Count; i++)
    	{
    		if (chapter.enemies[i] != null && GamePanel.IsOutOfScreen(chapter.enemies[i].transform.localPosition))
    		{
                // Unlike in the endless chapter, enemies leaving the screen are announced dead
                // without being queued for respawn.
                if (!chapter.enemies[i].IsOutOfScreen())
                {
                    EvtDispatcher.Trigger(Events.OnEnemyDead, chapter.enemies[i], false);
                }
    		}
    		else if (chapter.enemies[i] != null)
    		{
                chapter.enemies[i].SetIsOutOfScreen(false);
    		}
    	}
    }

    virtual protected void RefreshPlaneTarget()
    {
        float minDis = float.MaxValue;
        IHitable minShootTarget = null;
        IHitable minTarget = null;
        eColor c = chapter.planeCom.GetColor();
        for (int i = 0; i < chapter.targets.Count; i++)
        {
            if (chapter.targets[i].CanHit() && GameStatic.IsColorCanShoot(c, chapter.targets[i].GetColor()))
            {
                // Uses centre distance without subtracting the target's radius, unlike the endless
                // chapter.
                float dis = Vector3.Distance(chapter.targets[i].GetLocalPos(), chapter.planeCom.transform.localPosition);
                // With attack range 200, a target 250 away becomes only the nearest target; one
                // 150 away is also the shoot target.
                if (dis < minDis && dis < chapter.planeCom.GetAtkRange() + 100)
                {
                    minDis = dis;
                    minTarget = chapter.targets[i];
                    if (dis < chapter.planeCom.GetAtkRange())
                    {
                        minDis = dis;
                        minShootTarget = chapter.targets[i];
                    }
                }
            }
        }

        chapter.planeCom.SetNearestTarget(minTarget);
        chapter.planeCom.SetTarget(minShootTarget);
        chapter.planeCom.SetTargetList(chapter.targets);
    }

    virtual protected void RefreshBullets()
    {
    	for (int i = 0; i < chapter.bullets.Count; i++)
    	{
    		// Bullets still on screen have their off-screen flag cleared; retinue bullets below
    		// have no such flag and are only disposed.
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

    void CheckIfWin()
    {
        if (currentTutorial == 2 && chapter.enemies.Count == 0)
        {
            chapter.EndGame(true);
        }
    }

    override public void Exit()
    {
        // Must match the listener added in InitEvent, or OnTouchStart would keep firing after the
        // state ends.
        EvtDispatcher.RemoveListener(Events.OnTouchStart, OnTouchStart);
    }
}
