/*
 * Drives the pre-game start screen: it reads saved progress through SaveStatic to fill in the
 * chapter, score, coin and four upgrade tabs, shows a model of the current plane, and lets the
 * player raise levels with coin, free upgrade charges or a rewarded ad. Init wires it in a fixed
 * order: panel widgets, then data and the selected tab, then button and dispatcher listeners, the
 * new-plane counter, endless-mode gating and finally the tutorial or signup step. Each change to
 * coin, charges or levels is written to SaveStatic, and InitDatas is then called again to redraw.
 * Starting a mode unhooks the listeners, slides the panel parts off screen and runs the chosen
 * callback one second later; Close also unhooks them and disposes the ad counter.
 */
using System;
using System.Collections.Generic;
using PririTo;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SlideToStartPanel : UIObject {
    /// <summary>
    /// Component on the panel's root object that holds every widget reference; it is fetched first
    /// in Init because each later step reads it.
    /// </summary>
    public SlideToStartPanelCom m_panel;

    /// <summary>
    /// Run one second after the normal start button is tapped, once the exit animation has played;
    /// when null, the tap only plays the click sound.
    /// </summary>
    public System.Action onClickStartCallback;
    /// <summary>
    /// Same as onClickStartCallback, but for the endless mode button.
    /// </summary>
    public System.Action onClickEndlessStartCallback;

    /// <summary>
    /// Tab currently shown; it starts at the enum's default value, is set by SelectTab and decides
    /// which level the coin, free and ad upgrades raise.
    /// </summary>
    private ePanelAttribute currentAttribute;
    private PlaneFactory planeFactory;
    /// <summary>
    /// Only one plane model exists at a time, because InitPlaneModel destroys this one before it
    /// builds the next.
    /// </summary>
    private PlaneCom planeCom;
    /// <summary>
    /// Reports new planes to OnNewPlaneChanges; it is created in InitRewardADCounter and disposed
    /// in Close.
    /// </summary>
    RewardADCounter adCounter;

    private bool isShowingBigSell;
    /// <summary>
    /// Copy of the saved big-sell end time, taken when the button is shown, so OnUpdate can count
    /// down without reading the save each frame.
    /// </summary>
    private System.DateTime endShowingBigSellDate;

    /// <summary>
    /// The tutorial step runs last, so its UpgradeBtn listener is added after the OnClickUpgrade
    /// listener from InitEvents; a tap then runs the purchase first and hides the mask after it.
    /// </summary>
    public override void Init() {
        base.Init();
        this.m_panel = m_go.GetComponent<SlideToStartPanelCom>();

        InitPanel();
        InitDatas();
        InitEvents();
        InitRewardADCounter();
        InitEndless();
        this.InitTutorialOrSignUp();
    }

    /// <summary>
    /// Endless mode unlocks once the saved chapter id is above 9: at id 9 the button is disabled
    /// and the mask is shown, and at id 10 the button is enabled and the mask is hidden. The params
    /// signature lets the same method serve as the remote-config dispatcher handler, so the check
    /// runs again when that event fires.
    /// </summary>
    private void InitEndless(params object[] args) {
        var userType = 1;
        m_panel.endlessMask.SetActive(false);
        if (userType == 1) {
            var can = SaveStatic.GetCurrentChapterId() > 9;
            m_panel.EndlessModeBtn.interactable = can;
            m_panel.endlessMask.SetActive(!can);
        }
    }

    /// <summary>
    /// When signup is possible, the offline counter is added only once the signup panel closes;
    /// otherwise it is added at once.
    /// </summary>
    private void InitSignup()
    {
        if (PlayerStatic.CanSignup()) {
            Mgr.uiMgr.Add<SignupPanel>().onCloseCallback = () =>
            {
                this.AddOfflineRewardCounter();
            };
        } else {
            this.AddOfflineRewardCounter();
        }
    }

    /// <summary>
    /// A counter is created only if none is found in the scene, so repeated calls never stack
    /// counters.
    /// </summary>
    private void AddOfflineRewardCounter() {
        if (GameObject.FindObjectOfType<OffLineTimeCounterCom>() == null)
        {
            var go = new GameObject("OffLine Counter");
            var counter = go.AddComponent<OffLineTimeCounterCom>();
        }
    }

    /// <summary>
    /// Chooses the first-run path from the saved chapter id. At id 0 the upper and lower parts are
    /// hidden. At id 3 or more with no upgrade bought, a forced-upgrade step runs. Every other
    /// non-zero id goes to signup, which includes ids 1 and 2 and later ids once an upgrade exists.
    /// </summary>
    private void InitTutorialOrSignUp () {
        var currChapter = SaveStatic.GetCurrentChapterId();
        this.m_panel.upgradeMaskRect.gameObject.SetActive(false);
        if (currChapter > 0)
        {
            var firstToChapter3 = currChapter > 2 && SaveStatic.HasNoUpgrade();
            if (firstToChapter3)
            {
                Mgr.analyMgr.Event("ForceUpgrade");
                // Raises coin to a floor of 50: a balance of 30 becomes 50, and 80 stays 80.
                if (SaveStatic.GetCoin() < 50) {
                    SaveStatic.SetCoin(50);
                }
                // Scales the 150-unit bottom offset by the screen width over Const.APP_WIDTH; a
                // screen twice that width gives a ratio of 2 and an offset of 300.
                var ratio = Screen.width / (float)Const.APP_WIDTH;
                this.m_panel.upgradeMaskRect.offsetMin = new Vector2(this.m_panel.upgradeMaskRect.offsetMin.x, ratio * 150);
                this.m_panel.upgradeMaskRect.gameObject.SetActive(true);
                this.m_panel.arrowGo.SetActive(false);
                // The arrow stays hidden until this delayed callback moves it to the world
                // position of the price label and then 50 units up in local space.
                SupportBehavior.inst.AddCbAfter(0.08f, () => {
                    this.m_panel.arrowGo.SetActive(true);
                    this.m_panel.arrowGo.transform.position = this.m_panel.UpgradePriceLbTxt.transform.position;
                    this.m_panel.arrowGo.transform.localPosition += new Vector3(0, 50, 0);
                }, false);
                // This lambda is separate from OnClickUpgrade and is not in RemoveEvents, so the
                // mask is hidden on each tap of the upgrade button.
                this.m_panel.UpgradeBtn.onClick.AddListener(() =>
                {
                    this.m_panel.upgradeMaskRect.gameObject.SetActive(false);
                });
                SaveStatic.SetFirstOpenShop(false);
            }
            else
            {
                this.InitSignup();
            }
        }
        else
        {
            // At chapter id 0 only the middle part is left visible.
            this.m_panel.upPart.SetActive(false);
            this.m_panel.bottomPart.SetActive(false);
        }
    }

    /// <summary>
    /// Starts with the notification badge, the three settings toggles and the big-sell and no-ad
    /// buttons hidden. The settings icons are still synced here, so they are already correct when
    /// OnClickConfig reveals the toggles.
    /// </summary>
    private void InitPanel() {
        m_panel.NotificationGo.SetActive(false);
        this.m_panel.VibrateBtn.gameObject.SetActive(false);
        this.m_panel.SoundBtn.gameObject.SetActive(false);
        this.m_panel.BGMBtn.gameObject.SetActive(false);
        this.RefreshConfig();
        var isVIP = SaveStatic.IsVIP();
        m_panel.vipGo.SetActive(isVIP);
        m_panel.BigSellBtn.gameObject.SetActive(false);
        m_panel.NoADBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the button and starts the per-frame countdown only while a sale has started, its end
    /// time is still ahead and the player is not VIP; otherwise it stops the countdown and hides
    /// the button. Removing before adding keeps OnUpdate registered at most once, however often
    /// this runs.
    /// </summary>
    private void RefreshBigSell() {
        if (SaveStatic.IsBigSellStarted() && DateTime.Now < SaveStatic.GetBigSellEndTime() && !SaveStatic.IsVIP()) {
            this.m_panel.BigSellBtn.gameObject.SetActive(true);
            this.isShowingBigSell = true;
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
            SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
            this.endShowingBigSellDate = SaveStatic.GetBigSellEndTime();
        } else {
            SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
            this.isShowingBigSell = false;
            this.m_panel.BigSellBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Redraws everything derived from saved data. Event handlers and upgrade paths call it after
    /// each save change, so the plane model is also rebuilt each time.
    /// </summary>
    private void InitDatas() {
        InitChp();
        InitCoin();
        InitLevels();
        InitPlaneModel(false);

        SelectTab(currentAttribute);
    }

    /// <summary>
    /// Labels are one-based: a saved id of 4 shows 5 as current, 4 as previous and 6 as next. At id
    /// 0 there is no previous chapter, so its icon and image are hidden and no 0 is shown.
    /// </summary>
    private void InitChp() {
        var currentChapterId = SaveStatic.GetCurrentChapterId();
        m_panel.CurChapterIdTxt.text = (currentChapterId + 1).ToString();
        if (currentChapterId != 0) {
            m_panel.PrevChapterIdTxt.text = currentChapterId.ToString();
        }
        else {
            this.m_panel.PrevChapterIconImg.gameObject.SetActive(false);
            this.m_panel.PreImg.gameObject.SetActive(false);
        }

        m_panel.NextChapterIdTxt.text = (currentChapterId + 2).ToString();
        m_panel.HighScoreTxt.text = StringUtils.GetNumStr(SaveStatic.GetHighestScore());
    }

    private void InitCoin() {
        m_panel.CoinNumLbTxt.text = StringUtils.GetNumStr(SaveStatic.GetCoin());
    }

    private void InitLevels() {
        PlayerInfo info = Mgr.saveMgr.Load<PlayerInfo>();

        int spdLevel = info.bulletPerSecLv;
        int damLevel = info.bulletAtkLv;
        int skillLevel = info.skillLv;
        int rewardLevel = info.rewardLv;
    }

    /// <summary>
    /// The old model is destroyed immediately rather than at frame end, so two models never sit
    /// under PlaneRoot together. The new one is built from the saved plane id at Vector3.zero,
    /// shown toward PlaneTarget and coloured red, with needShowEff passed on.
    /// </summary>
    public void InitPlaneModel(bool needShowEff) {
        int currentPlaneId = SaveStatic.GetCurrentPlaneId();

        if (planeCom != null) {
            UnityEngine.Object.DestroyImmediate(planeCom.gameObject);
            planeCom = null;
        }

        planeFactory = new PlaneFactory();
        this.planeCom = planeFactory.GetPlaneComById(currentPlaneId, m_panel.PlaneRoot.transform, Vector3.zero);
        this.planeCom.Show(m_panel.PlaneTarget);
        this.planeCom.SetColor(eColor.Red, needShowEff);
    }

    /// <summary>
    /// Every listener added here has a matching removal in RemoveEvents; a listener added here
    /// without a removal would keep firing after the panel closes.
    /// </summary>
    private void InitEvents() {
        m_panel.ADShopBtn.onClick.AddListener(OnClickADShop);
        m_panel.AdUpgradeBtn.onClick.AddListener(OnClickADUpgrade);
        m_panel.NoADBtn.onClick.AddListener(OnClickNoAD);
        m_panel.BuyMoneyBtn.onClick.AddListener(OnBuyMoney);
        m_panel.CoinLevelUpBtn.onClick.AddListener(OnClickCoinLevelUp);
        m_panel.ConfigBtn.onClick.AddListener(OnClickConfig);
        m_panel.DamLevelUpBtn.onClick.AddListener(OnClickDamLevelUp);
        m_panel.EndlessModeBtn.onClick.AddListener(OnClickEndlessMode);
        m_panel.NormalModeBtn.onClick.AddListener(OnClickNormalMode);
        m_panel.SkillLevelUpBtn.onClick.AddListener(OnClickSkillLevelUp);
        m_panel.SoundBtn.onClick.AddListener(OnClickSound);
        m_panel.BGMBtn.onClick.AddListener(OnClickBGM);
        m_panel.SpdLevelUpBtn.onClick.AddListener(OnClickSpdLevelUp);
        m_panel.FreeUpgradeBtn.onClick.AddListener(OnClickFreeUpgrade);
        m_panel.UpgradeBtn.onClick.AddListener(OnClickUpgrade);
        m_panel.VibrateBtn.onClick.AddListener(OnClickVibrate);
        m_panel.BigSellBtn.onClick.AddListener(this.OnClickBigSell);
        EvtDispatcher.AddListener(Events.OnCoinChange, OnGoldChange);
        EvtDispatcher.AddListener(Events.OnFreeUpgradeTimeChange, OnFreeUpgradeTimeChange);
        EvtDispatcher.AddListener(Events.OnCurrentPlaneChange, OnCurrentPlaneChange);
        EvtDispatcher.AddListener(Events.OnUnLockedItemsChange, OnUnLockedItemsChange);
        EvtDispatcher.AddListener(Events.OnVIPChange, OnVIPChange);
        EvtDispatcher.AddListener(Events.OnRemoteConfigFethComplete, InitEndless);
    }

    /// <summary>
    /// Runs every frame while RefreshBigSell keeps it registered. Once the remaining time drops
    /// below zero, RefreshBigSell finds the end time has passed, unregisters this handler and hides
    /// the button.
    /// </summary>
    void OnUpdate () {
        if (this.isShowingBigSell) {
            var leftSeconds = (float)(this.endShowingBigSellDate - DateTime.Now).TotalSeconds;
            this.m_panel.BigSellEndTimeTxt.text = TimeUtils.GetTimeStrExact(leftSeconds);
            if (leftSeconds < 0) {
                this.RefreshBigSell();
            }
        }
    }

    /// <summary>
    /// Saves an end time that many hours after TimeUtils.GetDateTime(); for example, 2.5 puts it
    /// two and a half hours ahead. RefreshBigSell then decides visibility and can hide the button
    /// again at once if the sale has not started or the player is VIP.
    /// </summary>
    private void EnableBigSell(float hour) {
        m_panel.BigSellBtn.gameObject.SetActive(true);
        SaveStatic.SetBigSellEndTime(TimeUtils.GetDateTime().AddHours(hour));
        this.RefreshBigSell();
    }

    /// <summary>
    /// GetNewPlanes is called once here and again from OnUnLockedItemsChange; results arrive
    /// through OnNewPlaneChanges.
    /// </summary>
    private void InitRewardADCounter()
    {
        adCounter = new RewardADCounter(this.OnNewPlaneChanges);
        adCounter.GetNewPlanes();
    }

    /// <summary>
    /// The badge is shown only for a non-empty list, with the list's count: three new planes show
    /// 3, and an empty list hides the badge.
    /// </summary>
    private void OnNewPlaneChanges(List<int> newPlanes)
    {
        m_panel.NotificationGo.SetActive(newPlanes.Count != 0);
        m_panel.ADShopNotificationTxt.text = newPlanes.Count.ToString();
    }

    /// <summary>
    /// Mirrors InitEvents and also drops the big-sell countdown. It can run twice, once from
    /// PlayAnimAndClosePanel and again from Close; removing a UnityEvent listener that is no longer
    /// there has no effect.
    /// </summary>
    private void RemoveEvents() {
        this.m_panel.ADShopBtn.onClick.RemoveListener(OnClickADShop);
        m_panel.AdUpgradeBtn.onClick.RemoveListener(OnClickADUpgrade);
        this.m_panel.NoADBtn.onClick.RemoveListener(OnClickNoAD);
        m_panel.BuyMoneyBtn.onClick.RemoveListener(OnBuyMoney);
        m_panel.CoinLevelUpBtn.onClick.RemoveListener(OnClickCoinLevelUp);
        m_panel.ConfigBtn.onClick.RemoveListener(OnClickConfig);
        m_panel.DamLevelUpBtn.onClick.RemoveListener(OnClickDamLevelUp);
        m_panel.EndlessModeBtn.onClick.RemoveListener(OnClickEndlessMode);
        m_panel.NormalModeBtn.onClick.RemoveListener(OnClickNormalMode);
        m_panel.SkillLevelUpBtn.onClick.RemoveListener(OnClickSkillLevelUp);
        m_panel.SoundBtn.onClick.RemoveListener(OnClickSound);
        m_panel.BGMBtn.onClick.RemoveListener(OnClickBGM);
        m_panel.SpdLevelUpBtn.onClick.RemoveListener(OnClickSpdLevelUp);
        m_panel.UpgradeBtn.onClick.RemoveListener(OnClickUpgrade);
        m_panel.FreeUpgradeBtn.onClick.RemoveListener(OnClickFreeUpgrade);
        m_panel.VibrateBtn.onClick.RemoveListener(OnClickVibrate);
        m_panel.BigSellBtn.onClick.RemoveListener(this.OnClickBigSell);
        SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        EvtDispatcher.RemoveListener(Events.OnCoinChange, OnGoldChange);
        EvtDispatcher.RemoveListener(Events.OnFreeUpgradeTimeChange, OnFreeUpgradeTimeChange);
        EvtDispatcher.RemoveListener(Events.OnCurrentPlaneChange, OnCurrentPlaneChange);
        EvtDispatcher.RemoveListener(Events.OnUnLockedItemsChange, OnUnLockedItemsChange);
        EvtDispatcher.RemoveListener(Events.OnVIPChange, OnVIPChange);
        EvtDispatcher.RemoveListener(Events.OnRemoteConfigFethComplete, InitEndless);
    }

    /// <summary>
    /// A coin change can flip whether the upgrade is affordable, so the whole data view is redrawn.
    /// </summary>
    private void OnGoldChange(params object[] args) {
        this.InitDatas();
    }

    /// <summary>
    /// The free-charge count decides which upgrade button ShowUpgradeBtn shows, so the view is
    /// redrawn.
    /// </summary>
    private void OnFreeUpgradeTimeChange(params object[] args) {
        this.InitDatas();
    }

    /// <summary>
    /// Only a switch to VIP is handled: args[0] must hold a bool, and a value of true shows the VIP
    /// mark and hides big-sell, while false changes nothing.
    /// </summary>
    private void OnVIPChange(params object[] args) {
        if ((bool)args[0]) {
            this.m_panel.vipGo.SetActive(true);
            this.m_panel.BigSellBtn.gameObject.SetActive(false);
        }
    }

    private void OnCurrentPlaneChange(params object[] args) {
        this.InitPlaneModel(false);
    }

    private void OnUnLockedItemsChange(params object[] args) {
        adCounter.GetNewPlanes();
    }

    private void OnClickADShop() {
        Mgr.audioMgr.PlayClick();
        Mgr.uiMgr.Add<ADShopPanel>();
    }

    /// <summary>
    /// Does nothing unless a rewarded ad is ready. The level rise and the redraw happen in the ad
    /// callback, only when it reports true, and no coin is spent. The tab used is the one that is
    /// current when the callback runs.
    /// </summary>
    private void OnClickADUpgrade() {
        if (Mgr.adMgr.IsRADReady()) {
            Mgr.adMgr.ShowRAD((bool flag) => {
                if (flag) {
                    Mgr.audioMgr.PlayClick();
                    switch (currentAttribute) {
                        case ePanelAttribute.Speed:
                            SaveStatic.SetBulletPerSecLv(SaveStatic.GetBulletPerSecLv() + 1);
                            break;
                        case ePanelAttribute.Damage:
                            SaveStatic.SetBulletAtkLv(SaveStatic.GetBulletAtkLv() + 1);
                            break;
                        case ePanelAttribute.Skill:
                            SaveStatic.SetSkillLv(SaveStatic.GetSkillLv() + 1);
                            break;
                        case ePanelAttribute.Reward:
                            SaveStatic.SetRewardLv(SaveStatic.GetRewardLv() + 1);
                            break;
                    }
                    this.InitDatas();
                }

            }, "ADUpgradeVideo");
        }
    }

    /// <summary>
    /// A successful "noad" purchase saves the no-ad flag with an end time 99 years from now; the
    /// panel is not redrawn.
    /// </summary>
    private void OnClickNoAD () {
        Mgr.audioMgr.PlayClick();
        PririTo.Singleton<BillingManager>.inst.BuyProduct("noad", (bool flag) => {  
                if (flag) {
                    SaveStatic.SetNoAD(true);
                    SaveStatic.SetNoADTime(DateTime.Now.AddYears(99));
                }
        });
    }

    /// <summary>
    /// Records the tab and fills the info area from the saved PlayerInfo. Each case sets the level
    /// and highlights its own gold background while the other three stay at half alpha. It also
    /// picks a colour, a localized title, a detail value and the level-up cost. A value that
    /// matches no case leaves level 1, empty texts and white colours.
    /// </summary>
    private void SelectTab(ePanelAttribute t) {
        this.currentAttribute = t;
        PlayerInfo info = Mgr.saveMgr.Load<PlayerInfo>();
        Color color = Color.white;
        var bigTxt = Color.white;
        string name = "";
        string front = "";
        string cost = "";
        bool canUpgrade = true;
        m_panel.DamGoldBGImg.color = new Color(1, 1, 1, 0.5f);
        m_panel.SpdGoldBGImg.color = new Color(1, 1, 1, 0.5f);
        m_panel.CoinGoldBGImg.color = new Color(1, 1, 1, 0.5f);
        m_panel.SkillGoldBGImg.color = new Color(1, 1, 1, 0.5f);
        int lv = 1;
        switch (t) {
            case (ePanelAttribute.Damage):
                lv = info.bulletAtkLv;
                m_panel.DamGoldBGImg.color = Color.white;
                color = new Color(0.204f, 0.545f, 0.906f);
                name = Mgr.localizationMgr.GetStr("SlideToStartPanel_Fire");
                // The multiplier is shown as a whole percent: 1.25 shows 125%.
                front = ((SaveStatic.GetBulletAtk() * 100)).ToString("0") + "%";
                cost = StringUtils.GetNumStr(SaveStatic.GetLevelUpCoin(info.bulletAtkLv));
                canUpgrade = info.coin >= SaveStatic.GetLevelUpCoin(info.bulletAtkLv);
                break;
            case (ePanelAttribute.Speed):
                lv = info.bulletPerSecLv;
                m_panel.SpdGoldBGImg.color = Color.white;
                color = new Color(0.212f, 0.271f, 0.906f);
                name = Mgr.localizationMgr.GetStr("SlideToStartPanel_Spd");
                front = StringUtils.GetNumStr(SaveStatic.GetBulletPerSec());
                cost = StringUtils.GetNumStr(SaveStatic.GetLevelUpCoin(info.bulletPerSecLv));
                canUpgrade = info.coin >= SaveStatic.GetLevelUpCoin(info.bulletPerSecLv);
                break;
            case (ePanelAttribute.Reward):
                lv = info.rewardLv;
                m_panel.CoinGoldBGImg.color = Color.white;
                color = new Color(1, 0.235f, 0.475f);
                name = Mgr.localizationMgr.GetStr("SlideToStartPanel_Reward");
                front = (SaveStatic.GetReward() * 100).ToString("0") + "%";
                cost = StringUtils.GetNumStr(SaveStatic.GetLevelUpCoin(info.rewardLv));
                canUpgrade = info.coin >= SaveStatic.GetLevelUpCoin(info.rewardLv);
                break;
            case (ePanelAttribute.Skill):
                lv = info.skillLv;
                m_panel.SkillGoldBGImg.color = Color.white;
                color = new Color(0.859f, 0.702f, 0.204f);
                name = Mgr.localizationMgr.GetStr("SlideToStartPanel_Skill");
                // Skill is shown relative to Const.SKILL_INIT as ((skill - init) / init + 1) *
                // 100, rounded, and the 1f factor forces float division. With an init of 10 and a
                // skill of 15, this gives 5 / 10 + 1 = 1.5, so 150%; a skill equal to init shows
                // 100%.
                front = Mathf.RoundToInt(((SaveStatic.GetSkill() - Const.SKILL_INIT) * 1f/ Const.SKILL_INIT * 1 + 1) * 100).ToString("0") + "%" ;
                cost = StringUtils.GetNumStr(SaveStatic.GetLevelUpCoin(info.skillLv));
                canUpgrade = info.coin >= SaveStatic.GetLevelUpCoin(info.skillLv);
                break;
        }

        // ShowUpgradeBtn resets this to true straight after and disables the button only when coin
        // is short and no ad is ready.
        m_panel.UpgradeBtn.interactable = canUpgrade;
        m_panel.InfoTitleTxt.text = name;
        m_panel.DetailTxt.text = front;
        m_panel.UpgradePriceLbTxt.text = cost;
        m_panel.ColorBGImg.color = color;
        ShowUpgradeBtn(t, lv);
    }

    /// <summary>
    /// Shows exactly one upgrade button. The free button is used while any charge remains.
    /// Otherwise the coin button is used, swapped for the ad button when coin is below the cost for
    /// lv and an ad is ready, or left disabled when no ad is ready. For example, with 40 coin and a
    /// cost of 60, a ready ad shows the ad button, and no ad shows a disabled coin button.
    /// </summary>
    private void ShowUpgradeBtn(ePanelAttribute t, int lv) {
        m_panel.UpgradeBtn.gameObject.SetActive(false);
        m_panel.AdUpgradeBtn.gameObject.SetActive(false);
        m_panel.FreeUpgradeBtn.gameObject.SetActive(false);
        m_panel.UpgradeBtn.interactable = true;
        if (SaveStatic.GetFreeUpgradeTime() > 0) {
            m_panel.FreeUpgradeBtn.gameObject.SetActive(true);
            m_panel.UpgradeBtn.gameObject.SetActive(false);
            m_panel.AdUpgradeBtn.gameObject.SetActive(false);
        }
        else {
            m_panel.UpgradeBtn.gameObject.SetActive(true);
            if (SaveStatic.GetCoin() < SaveStatic.GetLevelUpCoin(lv)) {
                if (Mgr.adMgr.IsRADReady()) {
                    m_panel.UpgradeBtn.gameObject.SetActive(false);
                    m_panel.AdUpgradeBtn.gameObject.SetActive(true);
                    m_panel.AdUpgradeBtn.interactable = true;
                }
                else {
                    this.m_panel.UpgradeBtn.interactable = false;
                }
            }
        }
    }

    /// <summary>
    /// Spends one free charge and raises the current tab's level by one at no coin cost. The guard
    /// repeats the check from ShowUpgradeBtn, so a tap with zero charges changes nothing.
    /// </summary>
    private void OnClickFreeUpgrade() {
        Mgr.audioMgr.PlayClick();
        if (SaveStatic.GetFreeUpgradeTime() > 0) {
            SaveStatic.SetFreeUpgradeTime(SaveStatic.GetFreeUpgradeTime() - 1);
            switch (currentAttribute) {
                case ePanelAttribute.Speed:
                    SaveStatic.SetBulletPerSecLv(SaveStatic.GetBulletPerSecLv() + 1);
                    break;
                case ePanelAttribute.Damage:
                    SaveStatic.SetBulletAtkLv(SaveStatic.GetBulletAtkLv() + 1);
                    break;
                case ePanelAttribute.Skill:
                    SaveStatic.SetSkillLv(SaveStatic.GetSkillLv() + 1);
                    break;
                case ePanelAttribute.Reward:
                    SaveStatic.SetRewardLv(SaveStatic.GetRewardLv() + 1);
                    break;
            }
            InitDatas();
        }
    }

    /// <summary>
    /// Checks coin against the cost for the current tab's level, then leaves the purchase to the
    /// matching SaveStatic Buy method. That method's result gates the redraw and the rate-us check,
    /// so short coin or a false return leaves the screen unchanged.
    /// </summary>
    private void OnClickUpgrade() {
        Mgr.audioMgr.PlayClick();
        var info = Mgr.saveMgr.Load<PlayerInfo>();
        var flag = false;
        switch (currentAttribute) {
            case ePanelAttribute.Speed:
                if (info.coin >= SaveStatic.GetLevelUpCoin(info.bulletPerSecLv)) {
                    flag = SaveStatic.BuySpdLevel();
                }
                break;
            case ePanelAttribute.Damage:
                if (info.coin >= SaveStatic.GetLevelUpCoin(info.bulletAtkLv)) {
                    flag = SaveStatic.BuyDamLevel();
                }
                break;
            case ePanelAttribute.Skill:
                if (info.coin >= SaveStatic.GetLevelUpCoin(info.skillLv)) {
                    flag = SaveStatic.BuySkillLevel();
                }
                break;
            case ePanelAttribute.Reward:
                if (info.coin >= SaveStatic.GetLevelUpCoin(info.rewardLv)) {
                    flag = SaveStatic.BuyRewardLevel();
                }
                break;
        }
        if (flag) {
            InitDatas();
            this.CheckRateUs();
        }
    }

    /// <summary>
    /// The rate-us panel opens only past chapter id 9, when the player has not rated yet and the
    /// next allowed prompt time has passed.
    /// </summary>
    private void CheckRateUs()
    {
        if (SaveStatic.GetCurrentChapterId() > 9 && !PlayerStatic.HasRateUs() && PlayerStatic.GetNextRateUsTime() < System.DateTime.Now) {
            Mgr.uiMgr.Add<RateusPanel>();
        }
    }

    private void OnBuyMoney() {
        Mgr.audioMgr.PlayClick();
    }

    private void OnClickCoinLevelUp() {
        Mgr.audioMgr.PlayClick();
        SelectTab(ePanelAttribute.Reward);
    }

    /// <summary>
    /// Flips each settings toggle from its current activeInHierarchy state, so one tap shows all
    /// three and the next tap hides them, then syncs their on and off icons.
    /// </summary>
    private void OnClickConfig() {
        Mgr.audioMgr.PlayClick();
        this.m_panel.VibrateBtn.gameObject.SetActive(!this.m_panel.VibrateBtn.gameObject.activeInHierarchy);
        this.m_panel.SoundBtn.gameObject.SetActive(!this.m_panel.SoundBtn.gameObject.activeInHierarchy);
        this.m_panel.BGMBtn.gameObject.SetActive(!this.m_panel.BGMBtn.gameObject.activeInHierarchy);
        this.RefreshConfig();
    }

    private void RefreshConfig() {
        var vibrate = SaveStatic.GetVibrate();
        this.m_panel.VibrateOffImg.gameObject.SetActive(!vibrate);
        this.m_panel.VibrateOnImg.gameObject.SetActive(vibrate);

        var sound = SaveStatic.GetSound();
        this.m_panel.SoundOffImg.gameObject.SetActive(!sound);
        this.m_panel.SoundOnImg.gameObject.SetActive(sound);

        var bgm = SaveStatic.GetBGM();
        this.m_panel.BGMOffImg.gameObject.SetActive(!bgm);
        this.m_panel.BGMOnImg.gameObject.SetActive(bgm);
    }

    private void OnClickDamLevelUp() {
        Mgr.audioMgr.PlayClick();
        SelectTab(ePanelAttribute.Damage);
    }

    /// <summary>
    /// Without a callback set, the tap only plays a click; otherwise the panel animates out and the
    /// callback runs afterwards.
    /// </summary>
    private void OnClickEndlessMode() {
        Mgr.audioMgr.PlayClick();
        if (this.onClickEndlessStartCallback != null) {
            this.PlayAnimAndClosePanel(this.onClickEndlessStartCallback);
        }
    }

    private void OnClickNormalMode() {
        Mgr.audioMgr.PlayClick();
        if (this.onClickStartCallback != null) {
            this.PlayAnimAndClosePanel(this.onClickStartCallback);
        }
    }

    /// <summary>
    /// Listeners are removed before the tweens start, so no button or event acts during the exit.
    /// The top and bottom parts slide one screen height up and down over 0.8 s, and the middle part
    /// moves to local y 2000 over 0.6 s. The callback fires after 1.0 s, once all three tweens have
    /// finished.
    /// </summary>
    private void PlayAnimAndClosePanel(System.Action cb) {
        this.RemoveEvents();

        m_panel.upPart.transform.DOLocalMove(new Vector3(0, Screen.height, 0), 0.8f, false);
        m_panel.middlePart.transform.DOLocalMoveY(2000, 0.6f, false);
        m_panel.bottomPart.transform.DOLocalMove(new Vector3(0, -Screen.height, 0), 0.8f, false);
        SupportBehavior.inst.AddCbAfter(1.0f, cb, false);
    }

    private void OnClickSkillLevelUp() {
        Mgr.audioMgr.PlayClick();
        SelectTab(ePanelAttribute.Skill);
    }

    private void OnClickSpdLevelUp() {
        Mgr.audioMgr.PlayClick();
        SelectTab(ePanelAttribute.Speed);
    }

    /// <summary>
    /// Toggles the saved flag, then reads it back to set the master volume to 1 or 0, and refreshes
    /// the icons.
    /// </summary>
    private void OnClickSound() {
        Mgr.audioMgr.PlayClick();
        SaveStatic.SetSound(!SaveStatic.GetSound());
        if (SaveStatic.GetSound()) {
            Mgr.audioMgr.SetVol(1.0f);
        }
        else {
            Mgr.audioMgr.SetVol(0.0f);
        }
        this.RefreshConfig();
    }

    /// <summary>
    /// Same pattern as OnClickSound, but it changes the background music volume.
    /// </summary>
    private void OnClickBGM() {
        Mgr.audioMgr.PlayClick();
        SaveStatic.SetBGM(!SaveStatic.GetBGM());
        if (SaveStatic.GetBGM()) {
            Mgr.audioMgr.SetBGMVol(1.0f);
        }
        else {
            Mgr.audioMgr.SetBGMVol(0.0f);
        }
        this.RefreshConfig();
    }

    /// <summary>
    /// Only the saved flag and its icons change; no volume is set.
    /// </summary>
    private void OnClickVibrate() {
        Mgr.audioMgr.PlayClick();
        SaveStatic.SetVibrate(!SaveStatic.GetVibrate());
        this.RefreshConfig();
    }

    private void OnClickBigSell () {
        Mgr.uiMgr.Add<BigSellPanel>();
    }

    /// <summary>
    /// Stops the countdown, disposes the ad counter and removes the listeners before the base
    /// close. If a mode was started, RemoveEvents has already run once and runs again here.
    /// </summary>
    public override void Close() {
        SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);
        this.adCounter.Dispose();
        RemoveEvents();
        base.Close();
    }
}
