/*
 * Runs an endless run frame by frame. Enter places the craft, the colour station, the info panel
 * and touch-driven time scaling, and starts the background scroll. Enemies appear only after the
 * player taps and the warning tip calls back, which sets startCreateEnemy. Each unpaused frame
 * then culls off-screen enemies and bullets, picks the craft's targets and spawns at most one
 * enemy. Enemies that leave the screen are queued with their state and respawned before any new
 * one, so leaving the screen does not take them out of play.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessChapterStartGameState : BaseState
{
    EndlessChapterCom chapter;
	bool startCreateEnemy = false;
    float lastCreateEnemyTime = 0;
    float createEnemyCD;
	int createdEnemy = 0;
    ChapterTouchTimeScaleControl timeScaleControl;

	/// <summary>
	/// Enemies removed for leaving the screen, in the order they left; CreateEnemy respawns index 0
	/// first.
	/// </summary>
	List<EnemyAttr> readyToCreateEnemies = new List<EnemyAttr>();
	List<GameObject> readyToCreateGroupEnemies = new List<GameObject>();

    public EndlessChapterStartGameState(EndlessChapterCom endCom)
    {
        chapter = endCom;
    }
    
    void InitTimeScaleControl () {
        timeScaleControl = new ChapterTouchTimeScaleControl ();
        timeScaleControl.SetEnable (true);
        ChapterTouchTimeScaleControl.canChangeTimeScale = true;
    }

    override public void Enter()
    {
        CreatePlayer();
        CreateColorStation();
        InitData();
        InitPanel();
        InitTimeScaleControl ();
        SetBG (true);
    }

    void SetBG (bool flag) {
        StarBgCom.SetCanMove (flag);
    }

    void InitPanel()
    {
        chapter.pnl = Mgr.uiMgr.Add<EndlessGameInfoPanel>();
        chapter.pnl.SetHighestScore(SaveStatic.GetHighestScore());
        chapter.pnl.RegistClickToContinue(OnPress);
    }

    void OnPress()
    {
        chapter.planeCom.FlyAndAtk();
        chapter.pnl.ShowContinueButton(false);
        // StartToCreateEnemy is handed to the warning tip as its callback, so spawning waits on
        // that panel.
        chapter.pnl.ShowWarnningTip(eChapterType.Reward, StartToCreateEnemy);
    }

    void CreatePlayer()
    {
        chapter.AddPlane(SaveStatic.GetCurrentPlaneId(), new Vector3(0, -40f, 0f));
    }

    void CreateColorStation()
    {
        chapter.CreateColorStation(chapter.GetChapterColors(), Vector3.zero);
    }

    void StartToCreateEnemy()
    {
        startCreateEnemy = true;
        chapter.enemiesInChapter.AddRange(chapter.model.GetChapterEnemiesIds());
        chapter.InitEnemyType();
    }

    void AddEnemy(List<int> endlessEnemy, GameObject g)
    {
        var endlessChapterControl = g.GetMissingComponent<EndlessChapterControlCom>();
        // The list is copied, so later changes to the caller's list do not reach the control.
        endlessChapterControl.endlessEnemyType = new List<int>(endlessEnemy);
        chapter.endlessChapterControl = endlessChapterControl;
        chapter.endlessChapterControl.endGame = EndGame;
    }

    void EndGame()
    {
        // The callback is cleared before ending, so the control keeps no route back into this
        // state.
        chapter.endlessChapterControl.endGame = null;
        chapter.EndGame(true);
    }

    void InitData()
    {
        createEnemyCD = chapter.model.GetEnemyCD();
    }

    override public void Execute()
    {
        if (TimeScaleStatic.IsGamePause()) {
            return;
        }
        
        RefreshEnemies();
        RefreshPlaneTarget();
        RefreshBullets();
        CreateEnemy();
    }

    void CreateEnemy()
    {
        // Spawning runs at most once per chapter.intervalTime of game time. lastCreateEnemyTime
        // starts at 0, so the first check passes once game time reaches intervalTime.
        if (startCreateEnemy && MonoSingleton<TimeScaleStatic>.inst.GetGameTime() - lastCreateEnemyTime >= chapter.intervalTime)
        {
            // Queued enemies bypass the cap: one is respawned even when the count already reaches
            // canExistEnemyNum.
            if (chapter.enemies.Count < chapter.canExistEnemyNum || readyToCreateEnemies.Count > 0)
            {
                lastCreateEnemyTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
                if (readyToCreateEnemies.Count > 0)
                {
                    var e = readyToCreateEnemies[0];
                    chapter.AddRandomEnemy(e);
                    readyToCreateEnemies.Remove(e);
                }
                else
                {
                    createdEnemy ++;
                    bool hasChest = false;
                    // Only fresh enemies count toward a chest. With enemyChestGap 5, the fifth,
                    // tenth and later multiples carry one, and the counter resets to 0 each time.
                    if (createdEnemy >= chapter.enemyChestGap)
                    {
                        hasChest = true;
                        createdEnemy = 0;
                    }

                    var id = chapter.GetEnemyId();
                    var color = chapter.GetChapterColors()[Random.Range(0, chapter.GetChapterColors().Count)];
                    // Health varies around enemyHp: 100 gives a value from 50 to 150, used as both
                    // current and maximum health.
                    var hp = Random.Range(chapter.enemyHp / 2f, chapter.enemyHp * 3f / 2f);
                    var e = new EnemyAttr(id, hp, color, hp, hasChest, false, null);
                    chapter.AddRandomEnemy(e);
                }
            }
        }
    }

    virtual protected void RefreshEnemies()
    {
        for (int i = 0; i < chapter.enemies.Count; i++)
        {
            if (PririTo.UnityUtils.NotNull(chapter.enemies[i]) && GamePanel.IsOutOfScreen(chapter.enemies[i].transform.localPosition))
            {
                // Enemies whose own flag already says they are off screen are skipped, which keeps
                // them from being queued twice while that flag holds.
                if (!chapter.enemies[i].IsOutOfScreen())
                {
                    EnemyCom com = chapter.enemies[i];
                    // The queued copy keeps the enemy's health, colour, chest, counted flag and
                    // game object, so the respawn resumes where it left off.
                    readyToCreateEnemies.Add(new EnemyAttr(com.GetID(),
                        com.GetHP(),
                        com.GetColor(),
                        com.GetMaxHP(),
                        com.HasChest(),
                        com.IsBeCounted(),
                        com.gameObject));
                    EvtDispatcher.Trigger(Events.OnEnemyDead, chapter.enemies[i], false);
                }
            }
            else if (PririTo.UnityUtils.NotNull(chapter.enemies[i]))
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
                // Distance is measured to the target's edge: centre distance minus radius, floored
                // at 0.
                float dis = Mathf.Clamp(Vector3.Distance(chapter.targets[i].GetLocalPos(), chapter.planeCom.transform.localPosition) - chapter.targets[i].GetRadius(),
                    0, 
                    float.MaxValue);
                // With attack range 200, an edge distance of 230 makes a target the nearest but
                // not the shoot target; 150 makes it both.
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

        // Either target may be null when nothing qualifies; both are passed on every frame
        // regardless.
        chapter.planeCom.SetNearestTarget(minTarget);
        chapter.planeCom.SetTarget(minShootTarget);
        chapter.planeCom.SetTargetList(chapter.targets);
    }

    virtual protected void RefreshBullets()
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

    override public void Exit()
    {
        SetBG (false);
        chapter = null;
        timeScaleControl.Dispose ();
        Mgr.uiMgr.Close<EndlessGameInfoPanel>(false);
    }
}
