/*
 * Runs one chapter of a colour-matching shooter: it spawns the player plane, enemies, bullets,
 * chests and coin sprites through factories, and tracks the live ones in lists. Awake builds the
 * factories, and then Init must be called with the model and panel, because it reads chapter
 * limits from the model and subscribes the event handlers that use them. Each handler unpacks its
 * object[] arguments by position and forwards them to a Create or Destroy method. A counted enemy
 * killed by the player adds its max HP to destroyedHP, and that ratio drives progress, the coin
 * total and the on-screen enemy cap. Game phases are FSM states set through ChangeState, and
 * OnDestroy unsubscribes the handlers and disposes every factory and the pool.
 */
using PririTo;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ChapterCom : BaseFSMCom {
	#region Components
	/// <summary>
	/// Set only by Init; it supplies the enemy cap, HP totals, per-type enemy HP, colours and base
	/// coin.
	/// </summary>
	public ChapterModel model;
    public GamePanelCom gamePanelCom;								// effect和gameobject层
    public GameRebornPanel gameRebornPanel;
    public PlaneCom planeCom;
	#endregion

	#region Factory
	private PlaneFactory planeFactory;
	public EnemyFactory enemyFactory;
    private BulletFactory bulletFactory;
    public RetinueBulletFactory retinueBulletFactory;
    private ChestFactory chestFactory;
    private SpriteFactory spriteFactory;
    private EffectFactory effectFactory;
	#endregion
	#region Data	
	/// <summary>
	/// The count of this list is subtracted from the cap in GetCanCreateEnemyInScreenNum; members
	/// of enemy groups join and leave it through the OnAddEnemyGroup and OnRemoveEnemyGroup events.
	/// </summary>
	public List<EnemyCom> enemies = new List<EnemyCom> ();					//存放出场的敌机
    public List<BulletCom> bullets = new List<BulletCom>();
    public List<RetinueBulletCom> retinueBullets = new List<RetinueBulletCom>();
    public List<GameObject> colorSprites = new List<GameObject>();
    /// <summary>
    /// Holds enemies from AddEnemy and the stop balls of group enemies; DisposeEnemies clears it
    /// completely.
    /// </summary>
    public List<IHitable> targets = new List<IHitable>();						//存放目标
    public List<BaseChestCom> chestList = new List<BaseChestCom>();
    private int maxEnemyInScreen;
    /// <summary>
    /// maxEnemyHP is the chapter's total HP and destroyedHP sums the max HP of counted kills, so
    /// their ratio is the chapter progress from 0 to 1.
    /// </summary>
    public float maxEnemyHP;
    public float lastEnemyHP;
    public float destroyedHP;
    public bool finishGame;
    public InfoPanel pnl;
    private eChapterType chpType;
    private BuffUICom buffUICom;
	#endregion

	#region Impl
	/// <summary>
	/// currentCoin is the amount shown so far, raised as each coin sprite lands, while targetCoin
	/// is the amount already handed out to sprites.
	/// </summary>
	private long currentCoin = 0;
    private long targetCoin = 0;
    /// <summary>
    /// Set by EndGame; once it is true, near-death and death events are ignored.
    /// </summary>
    private bool isWin = false;
    protected long chapterBaseCoin;
	#endregion
    /// <summary>
    /// Builds the factories here so they exist before Init or any event handler runs.
    /// </summary>
    protected override void Awake() {
		base.Awake();
        InitFactory();
    }
    private void InitFactory() {
        planeFactory = new PlaneFactory();
        enemyFactory = new EnemyFactory();
        // Bullets pick one of these prefab names through the prefabName argument of CreateBullet.
        bulletFactory = new BulletFactory(new string[] { "bullet1", "bullet2", "bullet3" });
        retinueBulletFactory = new RetinueBulletFactory("bullet3");
        chestFactory = new ChestFactory();
        spriteFactory = new SpriteFactory();
        effectFactory = new EffectFactory();
    }
    public virtual void Start () {
	}
    private void InitBuffUICom()
    {
        buffUICom = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "buffUICom").GetComponent<BuffUICom>();
    }

    protected override void Update () {
		base.Update ();
	}
	
	/// <summary>
	/// The order matters: the model must be set before InitData reads it, and handlers are
	/// subscribed only after the data they use is in place.
	/// </summary>
	public void Init(ChapterModel m, GamePanelCom r) {
		model = m;
		gamePanelCom = r;
        InitData();
        InitEvents();
	}
	private void InitData() {
        maxEnemyInScreen = model.GetMaxEnemiesInScreen();
        maxEnemyHP = model.GetChapterSumHP();
        lastEnemyHP = model.GetChapterSumHP();
        chapterBaseCoin = model.GetChapterBaseCoin();
    }
    #region Events
    /// <summary>
    /// Each listener added here has a matching removal in DisposeEvents, so the two lists must be
    /// edited together.
    /// </summary>
    public virtual void InitEvents()
    {
        EvtDispatcher.AddListener(Events.OnPlaneNearDead, OnPlaneNearDead);
        EvtDispatcher.AddListener(Events.OnPlaneDead, OnPlaneDead);
        EvtDispatcher.AddListener(Events.OnEnemyDead, OnEnemyDead);
        EvtDispatcher.AddListener(Events.OnCreateChest, OnCreateChest);
        EvtDispatcher.AddListener(Events.OnCreateBullet, OnCreateBullet);
        EvtDispatcher.AddListener(Events.OnCreateRetinueBullet, OnCreateRetinueBullet);
        EvtDispatcher.AddListener(Events.OnCreateBlast, OnCreateBlast);
        EvtDispatcher.AddListener(Events.OnAddEnemyGroup, OnAddEnemyGroup);
        EvtDispatcher.AddListener(Events.OnRemoveEnemyGroup, OnRemoveEnemyGroup);
        EvtDispatcher.AddListener(Events.OnPlaneColorChange, OnPlaneColorChange);
    }
    public virtual void DisposeEvents()
    {
        EvtDispatcher.RemoveListener(Events.OnPlaneNearDead, OnPlaneNearDead);
        EvtDispatcher.RemoveListener(Events.OnPlaneDead, OnPlaneDead);
        EvtDispatcher.RemoveListener(Events.OnEnemyDead, OnEnemyDead);
        EvtDispatcher.RemoveListener(Events.OnCreateChest, OnCreateChest);
        EvtDispatcher.RemoveListener(Events.OnCreateBullet, OnCreateBullet);
        EvtDispatcher.RemoveListener(Events.OnCreateRetinueBullet, OnCreateRetinueBullet);
        EvtDispatcher.RemoveListener(Events.OnCreateBlast, OnCreateBlast);
        EvtDispatcher.RemoveListener(Events.OnAddEnemyGroup, OnAddEnemyGroup);
        EvtDispatcher.RemoveListener(Events.OnRemoveEnemyGroup, OnRemoveEnemyGroup);
        EvtDispatcher.RemoveListener(Events.OnPlaneColorChange, OnPlaneColorChange);
    }
    /// <summary>
    /// On near death, any running time tween is stopped, touch-driven time changes are blocked and
    /// time is tweened toward 0.05, with ShowPlaneRebornPanel passed as the callback. A random
    /// chest is also spawned.
    /// </summary>
    protected virtual void OnPlaneNearDead(object[] args) {
        if (isWin) {
            return;
        }
        TimeScaleTweenCom.Dispose();
        ChapterTouchTimeScaleControl.canChangeTimeScale = false;
        TimeScaleTweenCom.ChangeTimeScale(
            0.05f,
            0.05f,
            ShowPlaneRebornPanel 
        );
        CreateRandomChest();
    }
    private void OnPlaneDead(object[] args) {
        if (isWin) {
            return;
        }
        TimeScaleTweenCom.Dispose();
        EndGame(false);
    }
    /// <summary>
    /// The reborn panel appears only when a rewarded ad is ready; otherwise the plane dies at once.
    /// </summary>
    private void ShowPlaneRebornPanel() {
        if (Mgr.adMgr.IsRADReady()) {
            Mgr.audioMgr.PlayLose();
            gameRebornPanel = Mgr.uiMgr.Add<GameRebornPanel>();
            gameRebornPanel.SetChapter(this);
        } else {
            planeCom.Dead();
        }
    }
    public int GetId() {
        return model.GetChapterId();
    }
    public void AddTarget(IHitable h) {
        targets.Add(h);
    }
    public void RemoveTarget(IHitable h) {
        targets.Remove(h);
    }
    /// <summary>
    /// Puts both the global and the enemy time scale back to 1, undoing the slowdown from
    /// OnPlaneNearDead, before the plane revives.
    /// </summary>
    public void Reborn() {
        Time.timeScale = 1;
        TimeScaleStatic.inst.SetEnemyTimeScale(1);
        planeCom.Reborn();
    }
    protected virtual void OnEnemyDead(object[] args) {
        EnemyCom enemy = (EnemyCom)args[0];
		bool becausePlayer = (bool)args[1];

		DestroyEnemy(enemy, becausePlayer);
	}
    /// <summary>
    /// args[0] is the local position and args[1] is an optional chest Type; without it, the pick
    /// from a one-item list always yields AllColorChestCom.
    /// </summary>
    private void OnCreateChest(object[] args) {
        Vector3 pos = (Vector3)args[0];
        Type chestType = typeof(BaseChestCom);
        if (args.Length > 1) {
            chestType = (Type)args[1];
        } else {
            chestType = RandomUtils.GetRand<Type>( new List<Type>() {
                typeof(AllColorChestCom)
            });
        }
        // Reflection is used because the chest type is known only at run time; the method is
        // looked up by the name "CreateChest", so renaming CreateChest breaks this line.
        typeof(ChapterCom).GetMethod("CreateChest").MakeGenericMethod(chestType).Invoke(this, new object[] { pos });
    }
    /// <summary>
    /// Arguments are read by position as position, direction, colour, attack and prefab name; a
    /// boxed int passed for the attack cannot be unboxed to float and throws InvalidCastException.
    /// </summary>
    private void OnCreateBullet(object[] args) {
        Vector3 worldPos = (Vector3)args[0];
        Vector3 dir = (Vector3)args[1];
        eColor c = (eColor)args[2];
        float bulletAtk = (float)args[3];
        string prefabName = (string)args[4];
        CreateBullet(worldPos, dir, c, bulletAtk, prefabName);
    }
    private void OnCreateRetinueBullet(object[] args) {
        Vector3 worldPos = (Vector3)args[0];
        Vector3 dir = (Vector3)args[1];
        eColor c = (eColor)args[2];
        float bulletAtk = (float)args[3];
        CreatePeneBullet(worldPos, dir, c, bulletAtk);
    }
    private void OnCreateBlast(object[] args) {
        Vector3 worldPos = (Vector3)args[0];
        eColor c = (eColor)args[1];
        int num = (int)args[2];
        effectFactory.PlayBlast(worldPos, GamePanel.GetEffectLayerTransform(), c, num);
    }
    #endregion
    #region Process
    public void RefreshPnl(float progress) {
        if (pnl != null) {
            // Rounds to two decimals by formatting and parsing back, both in the current culture:
            // 0.456 becomes "0.46" and then 0.46.
            pnl.RefreshProgress(float.Parse(progress.ToString("#0.00")));
        }
	}
    public void RefreshRewardTime(float t) {
        if (pnl != null) {
            pnl.RefreshRewardTime(t);
        }
    }
    public void ChangeProgressType() {
        if (pnl != null) {
            pnl.ChangeProgressType();
        }
    }
    public List<eColor> GetChapterColors() {
        return model.enemyColors;
    }
    #endregion
    #region Create
    #region Chest
    /// <summary>
    /// Picks one of four chest types and a spot 200 to 300 units from the origin on each axis, with
    /// a random sign, then raises OnCreateChest so the type arrives in args[1] of OnCreateChest.
    /// </summary>
    private void CreateRandomChest() {
        Type t = RandomUtils.GetRand<Type>(new List<Type> {
            typeof(ExplodeChestCom),
            typeof(FireUpChestCom),
            typeof(AllColorChestCom),
            typeof(SlowDownChestCom)
        });
        Vector3 randomPosInSreen = new Vector3(RandomUtils.GetRandomSign() * UnityEngine.Random.Range(200f, 300f), RandomUtils.GetRandomSign() * UnityEngine.Random.Range(200f, 300f), 0);
        EvtDispatcher.Trigger(Events.OnCreateChest, randomPosInSreen, t);
    }
    #endregion
    #region Enemy
    private int GetMaxEnemyInScreen() {
        float p = GetChapterPercent();
        // Above 30% progress the full cap applies; below it the cap scales with progress but never
        // drops under 6. With a cap of 20, a progress of 0.1 gives 2, clamped to 6, while 0.4
        // gives 20.
        return Mathf.Clamp((int)((p > 0.3 ? 1f : p) * maxEnemyInScreen), 6, maxEnemyInScreen);
    }
    public int GetCanCreateEnemyInScreenNum() {
        // Negative when more enemies are on screen than the current cap allows.
        return GetMaxEnemyInScreen() - enemies.Count;
    }
    #endregion Enemy
    #region Plane
    public void AddPlane(int pid, Vector3 localPos) {
        planeCom = planeFactory.GetPlaneComById(pid, gamePanelCom.objectLyr, localPos);
        planeCom.SetColor(model.GetRandomColorEnemy(), true);
        planeCom.Idle();
    }
    /// <summary>
    /// eColor.All picks a random chapter colour, and an hp or maxHp of -1 falls back to the model's
    /// HP for that enemy type; the enemy is registered both as a live enemy and as a target.
    /// </summary>
    public virtual EnemyCom AddEnemy(int eid, Vector3 birthPos, bool beCounted, bool hasChest, eColor c = eColor.All, float hp = -1f, float maxHp = -1f) {
        eColor col = c == eColor.All ? model.GetRandomColorEnemy() : c;

        EnemyCom enemy = enemyFactory.GetEnemyComById(eid, gamePanelCom.objectLyr, birthPos);

        enemy.StartAI();

        enemy.SetRotationSpeed(RandomUtils.GetRandomSign() * UnityEngine.Random.Range(60f, 80f));
        enemy.SetColor(col);
        enemy.SetHasChest(hasChest);
        enemy.SetFollowTime(model.GetEnemyTurnTime(enemy.model.GetEnemyType()));
        enemy.SetFollowSec(model.GetEnemyTurnSec());
        enemy.SetBeCounted(beCounted);
        enemy.SetHP(hp == -1f ? model.GetOneEnemyHP(enemy.enemyType) : hp);
        enemy.SetMaxHP(maxHp == -1f ? model.GetOneEnemyHP(enemy.enemyType) : maxHp);


        enemy.speedRateWithChapter = model.GetSpeedRateWithChapter();

        enemies.Add(enemy);
        AddTarget(enemy);
        return enemy;
    }
    /// <summary>
    /// Creates count inactive enemies of one colour under rewardObj. They are not added to enemies
    /// or targets here, only their stop balls are; they join enemies later through OnAddEnemyGroup.
    /// </summary>
    public virtual void AddEnemyGroup(int eid, int count, GameObject rewardObj, float hp = -1f, eColor c = eColor.All) {
        Dictionary<int, List<Transform>> rewardEnemyGroup = new Dictionary<int, List<Transform>>();
        List<Transform> enemyList = new List<Transform>();
        eColor col = c == eColor.All ? model.GetRandomColorEnemy() : c;

        rewardObj.SetActive(true);
        for (int i = 0; i < count; i++) {
            EnemyCom enemy = enemyFactory.GetEnemyComById(eid, gamePanelCom.objectLyr, Vector3.zero);
            enemy.transform.SetParent(rewardObj.transform);

            enemy.StartAI();
            enemy.SetColor(col);
            enemy.SetHP(hp == -1f ? model.GetOneEnemyHP(enemy.enemyType) : hp);
            enemy.gameObject.SetActive(false);
            enemy.speedRateWithChapter = model.GetSpeedRateWithChapter();
            
            enemyList.Add(enemy.transform);

            if (enemy.stopBallList != null && enemy.stopBallList.Count > 0) {
                for (int j = 0; j < enemy.stopBallList.Count; j++) {
                    AddTarget(enemy.stopBallList[j]);
                }
            }
            
        }
        rewardEnemyGroup.Add((int)enemyFactory.GetEnemyType(eid), enemyList);


        if (rewardEnemyGroup.Count <= 0) {
            Debug.LogError("Wrong rewardEnermyGroup");
        }
        GroupControlCom groupControlCom = rewardObj.GetComponent<GroupControlCom>();
        // Merges into the group component's dictionary keyed by enemy type, appending to an
        // existing list instead of replacing it.
        foreach (KeyValuePair<int, List<Transform>> value in rewardEnemyGroup) {
            if (!groupControlCom.rewardEnemyGroup.ContainsKey(value.Key)) {
                groupControlCom.rewardEnemyGroup.Add(value.Key, value.Value);
            } else {
                groupControlCom.rewardEnemyGroup[value.Key].AddRange(value.Value);
            }
        }
    }
    #endregion
    #region Chest
    /// <summary>
    /// The chest is parented to the object layer and aimed at the plane's current position when the
    /// plane still exists; otherwise destination is left unset.
    /// </summary>
    public virtual void CreateChest<T>(Vector3 pos) where T : BaseChestCom {
        var chest = chestFactory.CreateChest<T>();
        chest.transform.SetParent(gamePanelCom.objectLyr);
        chest.transform.localPosition = pos;
        if(planeCom != null && planeCom.NotNull() && planeCom.gameObject.NotNull()) {
            chest.destination = planeCom.transform.localPosition;
        }
        chest.transform.localScale = Vector3.one;
        chest.showSkillUI = ShowSkillUI;

        chestList.Add(chest);
    }

    private void ShowSkillUI(string name, float d) {
        pnl.ShowSkillUI(name, d);
    }
    /// <summary>
    /// Calls Disappear only on chests not yet destroyed; the list itself is kept.
    /// </summary>
    public void DisposeChest() {
        for (int i = 0; i < chestList.Count; i++) {
            if (!chestList[i].beDestroyed) {
                chestList[i].Disappear();
            }
        }
    }
    #endregion
    #region Bullet
    public virtual void CreateBullet(Vector3 pos, Vector3 dir, eColor c, float bulletAtk, string prefabName) {
        BulletCom bullet = bulletFactory.CreatBullet(pos, dir, c, bulletAtk, gamePanelCom.bulletLyr, Const.BULLET_SPEED, prefabName);
        bullets.Add(bullet);                                                       // 将子弹加入子弹列表
    }
    public virtual void CreatePeneBullet(Vector3 pos, Vector3 dir, eColor c, float bulletAtk) {
        RetinueBulletCom bullet = retinueBulletFactory.CreatBullet(pos, dir, bulletAtk, gamePanelCom.bulletLyr, Const.BULLET_SPEED);
        retinueBullets.Add(bullet);                                                       // 将子弹加入子弹列表
    }
    /// <summary>
    /// Removes the bullet from tracking before returning its transform to the pool.
    /// </summary>
    public virtual void DisposeBullet(BulletCom bullet) {
        bullets.Remove(bullet);
        BulletFactory.UnSpawn(bullet.transform);
    }
    public virtual void DisposeRetinueBullet(RetinueBulletCom bullet) {
        retinueBullets.Remove(bullet);
        BulletFactory.UnSpawn(bullet.transform);
    }
    #endregion Bullet
    #region PlaneShoe
    /// <summary>
    /// The Contains checks make both group handlers safe to receive the same enemy twice.
    /// </summary>
    public void OnRemoveEnemyGroup(object[] args) {
        EnemyCom enemy = (EnemyCom)args[0];
        if (enemies.Contains(enemy)) {
            enemies.Remove(enemy);
        }
    }
    public void OnAddEnemyGroup(object[] args) {
        EnemyCom enemy = (EnemyCom)args[0];
        if (!enemies.Contains(enemy)) {
            enemies.Add(enemy);
        }
    }
    #endregion PlaneShoe
    #region Destroy
    // 战机销毁敌军飞机
    public virtual void DestroyEnemy(EnemyCom enemy, bool becausePlayer) {
        enemy.Dead(becausePlayer);
        RemoveTarget(enemy);

        enemies.Remove(enemy);
        eColor c = enemy.GetColor();

        if (becausePlayer && enemy.IsBeCounted()) {
            if(SaveStatic.GetVibrate())
                VibationUtils.Vibrate(0.1f);
            float weight = enemy.GetWeight();
            destroyedHP += enemy.GetMaxHP();
            // Example: a base of 1000, 10% progress and a reward of 2 give 200; if targetCoin was
            // 150, the 50 new coins fly as 2 sprites of 25.
            long coin = GetChapterCoin();
            if (coin != targetCoin) {
                long targetNumber = coin - targetCoin;
                targetCoin = coin;
                // Sprite count is the new coin amount mod 6, a multiple of 6 giving 6: 14 coins
                // gives 2 sprites of 7 each, 12 coins 6 sprites of 2.
                int spriteNum = (int)((targetNumber - 1) % 6) + 1;
                int flown = 0;

                // Outside the start state, targetCoin still advances but no sprites fly, so
                // currentCoin and the shown total do not catch up for that kill.
                if (this.GetCurrentState() is ChapterStartGameState) {
                    RefreshPnl(GetChapterPercent());
                    CreateSprite(GamePanel.GetEffectLayerTransform().InverseTransformPoint(enemy.transform.position), spriteNum, c, () => {
                        //每飞到一个就加一次
                        Mgr.audioMgr.PlayGetCoin();

                        // Each sprite adds an equal share and the last one also what integer
                        // division leaves over: 11 over 5 gives 2, 2, 2, 2 and 3.
                        currentCoin += targetNumber / spriteNum + (++flown == spriteNum ? targetNumber % spriteNum : 0);
                        if (Mathf.Abs(currentCoin - coin) < 1) {
                            currentCoin = coin;
                        }
                        RefreshChapterIncome(currentCoin);
                    });
                }
            }
        }
        UnityEngine.Object.Destroy(enemy.gameObject);
    }
    private void RefreshChapterIncome(long n) {
        pnl.SetCoin(n);
    }
	public virtual long GetChapterCoin() {
        // The float product is rounded to the nearest integer, with ties going to the even value,
        // so 2.5 becomes 2.
        return Convert.ToInt64(chapterBaseCoin * GetChapterPercent() * SaveStatic.GetReward());
    }
    public virtual float GetChapterPercent() {
        // A maxEnemyHP of 0 makes this NaN or infinity.
        return 1.0f * destroyedHP / maxEnemyHP;
    }

    public virtual Vector3 GetSpriteFlyToLocalPos() {
        return pnl.GetSpriteFlyToPos(gamePanelCom.effectLyr);
    }

    /// <summary>
    /// Each sprite that arrives shakes the coin icon, is returned to the pool (or destroyed when
    /// the factory is gone) and then runs cb, so cb fires once per sprite.
    /// </summary>
    protected void CreateSprite(Vector3 localPos, int num, eColor c, System.Action cb) {
        spriteFactory.Create(gamePanelCom.effectLyr, c, localPos, GetSpriteFlyToLocalPos(),num, (i) => {
            pnl.ShakeCoin();
            if(spriteFactory != null) {
                SpriteFactory.Unspawn(i);
            } else {
                UnityEngine.Object.Destroy(i.gameObject);
            }
            cb();
        });
    }

    /// <summary>
    /// Only the child named after the colour is switched on; other skins are left as they are, and
    /// unlisted colours do nothing.
    /// </summary>
    private void ChangeSpriteSkin(GameObject g, eColor c) {
        switch (c) {
            case eColor.All:
                g.transform.Find("All").gameObject.SetActive(true);
                break;
            case eColor.Blue:
                g.transform.Find("Blue").gameObject.SetActive(true);
                break;
            case eColor.Red:
                g.transform.Find("Red").gameObject.SetActive(true);
                break;
            case eColor.Yellow:
                g.transform.Find("Yellow").gameObject.SetActive(true);
                break;
            default:
                break;
        }
        
    }
    #endregion Destroy
    #region colorStation
    public void CreateColorStation(List<eColor> colors, Vector3 pos) {
        gamePanelCom.colorStation.Init(colors, pos);
    }
    public void ResetColorStation() {
        gamePanelCom.colorStation.Reset();
    }
    private void OnPlaneColorChange(object[] args) {
        eColor c = (eColor)args[0];
        gamePanelCom.colorStation.ChangeBackgroundColor(c);
    }
    #endregion
    #endregion
    #region FSM

    /// <summary>
    /// Each phase change builds a new state object bound to this chapter.
    /// </summary>
    public virtual void WaitGame() {                   // 游戏开始之前的状态
        ChangeState(new ChapterWaitGameState(this));
    }
    public virtual void StartGame() {                      // 游戏进展状态
        ChangeState(new ChapterStartGameState(this));
	}
    public void PauseGame() {
        ChangeState(new ChapterPauseGameState(this));
    }
	/// <summary>
	/// isWin is stored even on a repeat call, but the guard lets the end sequence run only once. A
	/// win forces progress to 1, time scales reset, and an inactive copy of the info area is handed
	/// to the end state.
	/// </summary>
	public virtual void EndGame(bool isWin) {                        // 游戏结束状态    
        this.isWin = isWin;
        if (!(GetCurrentState() is ChapterEndGameState)) {
            if (isWin) {
                RefreshPnl(1f);
            }
            Time.timeScale = 1;
            TimeScaleStatic.inst.SetEnemyTimeScale(1);
            pnl.HideScoreText();
            GameObject endAnim = GameObject.Instantiate(pnl.GetInfoArea());
            endAnim.SetActive(false);
            ChangeState(new ChapterEndGameState(this, isWin, endAnim));
            finishGame = true;
        }
    }
    public void ShowEndAnim() {         
    }
    #endregion
    public void DisposePlane() {
        if (planeCom != null) {
            GameObject.Destroy(planeCom.gameObject);
            planeCom = null;
        }
    }
    /// <summary>
    /// Dead(false) is passed so these removals earn no coins or progress; targets is cleared too,
    /// including group stop balls.
    /// </summary>
    public void DisposeEnemies() {
        // 将随机出现的敌机介绍掉
        for (int i = 0; i < enemies.Count; i++) {
            enemies[i].Dead(false);
            if (enemies[i].NotNull()) {
                Destroy(enemies[i].gameObject);
            }
        }
        enemies.Clear();
        targets.Clear();
    }
    public void DisposeSprites() {
        for (int i = 0; i < colorSprites.Count; i++) {
            Destroy(colorSprites[i]);
        }
        colorSprites.Clear();
    }
    /// <summary>
    /// Clears enemies, sprites and regular bullets, then destroys the plane.
    /// </summary>
    public virtual void Dispose() {
        DisposeEnemies();
        DisposeSprites();
        for (int i = 0; i < bullets.Count; i++) {
            bullets[i].Dispose();
        }
        bullets.Clear();
        DisposePlane();
    }
    /// <summary>
    /// Stops the current state before unsubscribing, so no handler runs against factories that are
    /// being disposed.
    /// </summary>
    public virtual void OnDestroy() {
        StopCurrentState();
        DisposeEvents();
        chestFactory.Dispose();
        planeFactory.Dispose();
        enemyFactory.Dispose();
        bulletFactory.Dispose();
        spriteFactory.Dispose(false);
        effectFactory.Dispose();
        PoolManager.inst.Dispose();
    }	
}
