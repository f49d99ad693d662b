/*
 * Tests the meta panels in two ways. MetaJobTests drives the host process through command scripts,
 * as MenuTests does, and checks the printed shows and the saves afterwards. MetaRuleTests inherits
 * InProcessGame: it edits saves with Edit, boots with BootFor, moves time with EngineHost, then
 * calls panels, managers and SaveStatic directly and reads state at once. Both classes depend on
 * the order of steps. Save edits must come before the boot or the host start, and reads come after
 * the host quits or the engine has run long enough for animations and videos to finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PririTo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static HostRun;

/// <summary>Meta panels as a player uses them through the host: sign-in, offline earnings, rate-us, AD shop, guide, purchases.</summary>
public class MetaJobTests
{
    /// <summary>
    /// Computed once when the class loads and used as today's sign-in date, so a save with it skips
    /// the sign-in panel.
    /// </summary>
    static readonly string now = TimeUtils.GetDateTimeStr(DateTime.Now);

    /// <summary>
    /// Checks that a saved date lies `hours` from now, from 0.05 h (3 minutes) before to 0.01 h (36
    /// seconds) after, since the date was written just before the check. NearNow(d, 6) passes for
    /// 5.95 to 6.01 hours ahead.
    /// </summary>
    static void NearNow(string date, double hours) =>
        Assert.InRange((TimeUtils.GetDateTime(date) - DateTime.Now).TotalHours, hours - 0.05, hours + 0.01);

    [Fact]
    public void DailySignInPaysTheDayOnceADay()
    {
        // With no sign-in date the panel opens at start on day 1.
        var dir = Saved(p => p.currentChapterId = 1);
        var run = HostRun.Run(dir, "wait 1", "show", "click CollectBtn", "wait 1.5", "show");
        var s = Shows(run);
        Assert.Contains("[panel] SignupPanel", s[0]);
        var rewards = new[] { 100, 200, 400, 600, 800, 1000, 1200, 1600, 2000, 2400, 2800, 3200, 3600, 4000, 4400, 4800 };
        // Pairs each cell's DayTxt with the CoinNumTxt that follows it. Days print with two
        // digits, so the expected list uses {d:00}, for example "01 100" and "16 4800".
        var cells = Regex.Matches(s[0], @"SignItem\(Clone\)/DayTxt: Day (\d+)\s+\[text\] [^:]*SignItem\(Clone\)/CoinNumTxt: (\d+)");
        Assert.Equal(Enumerable.Range(1, 16).Select(d => $"{d:00} {rewards[d - 1]}"), cells.Select(m => m.Groups[1].Value + " " + m.Groups[2].Value));
        Assert.DoesNotContain("SignupPanel", s[1]);
        Assert.Contains("CoinNumLbTxt: 100", s[1]);
        Assert.DoesNotContain("[Error]", run);
        Assert.Equal(100, Player(dir).coin);
        Assert.Equal(1, Record(dir).signupDays);

        // A second run on the same folder finds today already signed in and shows no panel.
        Assert.DoesNotContain("SignupPanel", HostRun.Run(dir, "wait 1", "show"));

        // Day 17 starts the calendar again: day 1 is today and pays 100.
        dir = Saved(p => p.currentChapterId = 1, r => (r.signupDays, r.lastSignupDate) = (16, TimeUtils.GetDateTimeStr(DateTime.Now.AddDays(-1))));
        run = HostRun.Run(dir, "wait 1", "click CollectBtn", "wait 1.5", "show");
        Assert.DoesNotContain("SignupPanel", Shows(run)[0]);
        Assert.DoesNotContain("[Error]", run);
        // Day 17 pays the day-1 100 coins while signupDays keeps counting up to 17.
        Assert.Equal((100L, 17), (Player(dir).coin, Record(dir).signupDays));
    }

    [Fact]
    public void OfflineEarningsAfterThreeHoursAwayPayOnCollect()
    {
        // Sign-in is due, so the offline counter starts when it closes, with the video loaded by then.
        var dir = Saved(p => p.currentChapterId = 1,
                       r => r.lastLeaveGameDate = TimeUtils.GetDateTimeStr(DateTime.Now.AddMinutes(-190)));
        // Cancel closes the sign-in so the offline panel opens and s[0] can see it. PassBtn
        // collects, and s[1] catches the coin flight. After three seconds the panel is gone in
        // s[2]. The focus loss and return then test a short absence.
        var run = HostRun.Run(dir, "wait 1", "click CancelBtn", "wait 0.3", "show", "click PassBtn", "wait 0.3", "show",
                              "wait 3", "show", "focus false", "focus true", "wait 1", "show");
        var s = Shows(run);
        // Level-1 prices 6 each: rate ceil(24 / 4 * 3) = 18 an hour, 3 whole hours.
        Assert.Contains("[panel] OfflineRewardPanel", s[0]);
        Assert.Contains("Reward/RewardNumTxt: 54", s[0]);
        // The multiplier is picked at run time, so it is read from the output and must be 3, 5 or
        // 10. The video amount is then 54 times it.
        var mult = int.Parse(Regex.Match(s[0], @"MutiTxt: x(\d+)").Groups[1].Value);
        Assert.Contains(mult, new[] { 3, 5, 10 });
        Assert.Contains("WatchVideoBtn/CoinTxt: " + 54 * mult, s[0]);
        Assert.Contains("[button] MiddleRoot/PassBtn (disabled)", s[1]);
        // Collecting launches ten coin images while PassBtn is disabled.
        Assert.Equal(10, Regex.Matches(s[1], @"\[image\] ui_coin").Count);
        Assert.DoesNotContain("OfflineRewardPanel", s[2]);
        Assert.Contains("CoinNumLbTxt: 54", s[2]);
        // Back after seconds: nothing is offered again.
        Assert.DoesNotContain("OfflineRewardPanel", s[3]);
        Assert.DoesNotContain("[Error]", run);
        Assert.Equal(54, Player(dir).coin);
        // Losing focus stamped the leave date afresh, so it now lies within minutes of now.
        NearNow(Record(dir).lastLeaveGameDate, 0);
    }

    [Fact]
    public void RateUsAfterAnUpgradePastChapterNine()
    {
        // The rate-us date passed a minute ago, so the next upgrade asks.
        var due = TimeUtils.GetDateTimeStr(DateTime.Now.AddMinutes(-1));
        // Chapter 10 with 1000 coins and reward level 2, so UpgradeBtn can buy.
        var dir = Saved(p => (p.currentChapterId, p.coin, p.rewardLv) = (10, 1000, 2),
                       r => (r.lastSignupDate, r.nextRateUsDate) = (now, due));
        var run = HostRun.Run(dir, "wait 1", "click UpgradeBtn", "wait 0.2", "show", "click RateBtn", "wait 0.6", "show",
                              "click CancelBtn", "wait 0.2", "click UpgradeBtn", "wait 0.2", "show");
        var s = Shows(run);
        Assert.Contains("[Analytics] ShowRate", run);
        Assert.Contains("[panel] RateusPanel", s[0]);
        for (int i = 1; i <= 5; i++)
            Assert.Contains("[button] Root/Stars/Star" + i, s[0]);
        // Rate with no star only shakes the stars.
        Assert.Contains("[Analytics] Rate -1", run);
        Assert.Contains("[panel] RateusPanel", s[1]);
        // Later: put off an hour, so the next upgrade asks nothing.
        Assert.DoesNotContain("RateusPanel", s[2]);
        // Across the whole first run the prompt showed once, and the cancel pushed it back.
        Assert.Single(Regex.Matches(run, @"\[Analytics\] ShowRate"));
        Assert.False(Record(dir).hasRateUs);
        NearNow(Record(dir).nextRateUsDate, 1);

        // Each round rewrites the record from defaults, so hasRateUs is false and the prompt is
        // due again before a star is chosen.
        foreach (var (star, url) in new[] { ("Star5", "OpenURL: market://details?id="), ("Star2", "OpenURL: mailto:feedback@game-studio.example") })
        {
            Write<PlayerRecordInfo>(dir, r => (r.lastSignupDate, r.nextRateUsDate) = (now, due));
            run = HostRun.Run(dir, "wait 1", "click UpgradeBtn", "wait 0.2", "click " + star, "click RateBtn", "wait 0.2", "show");
            Assert.Contains(url, run);
            Assert.DoesNotContain("RateusPanel", Shows(run)[0]);
            Assert.True(Record(dir).hasRateUs);
        }
    }

    [Fact]
    public void AdShopSelectsWatchesOpensGiftsAndClaimsAPlane()
    {
        // Planes 0 and 1 are already owned and five videos watched.
        var dir = Saved(p => (p.currentChapterId, p.unlockedPlanes) = (1, new List<int> { 0, 1 }), r => (r.lastSignupDate, r.rewardVideoWatchedNum) = (now, 5));
        var run = HostRun.Run(dir, "wait 1", "click ADShopBtn", "wait 0.7", "show",
                              "click SelectBtn", "click FreeBtn", "wait 2", "show",
                              "click 4/GetBtn", "wait 0.2", "show", "click PassBtn",
                              "click 5/GetBtn", "wait 0.2", "click WatchVideoBtn", "wait 2",
                              "click BuyBtn", "wait 0.2", "click Up/BackBtn", "wait 0.3", "show",
                              "click ADShopBtn", "wait 0.7", "show", "click Up/BackBtn", "wait 0.3");
        var s = Shows(run);
        Assert.Contains("[panel] ADShopPanel", s[0]);
        // The shop lists ten planes, one row each.
        Assert.Equal(10, Regex.Matches(s[0], @"Item\(Clone\)/PlaneNameTxt").Count);
        Assert.Contains("PlaneNameTxt: Saw Wheel", s[0]);
        Assert.Contains("Stats/PlaneAtkLvTxt: 45", s[0]);
        Assert.Contains("UntilAD/UntilADNumTxt: 6", s[0]);
        Assert.Contains("ChestRoot/5/GetBtn", s[0]);
        // With five videos gift 5 can be taken, while gift 7 stays disabled.
        Assert.DoesNotContain("ChestRoot/5/GetBtn (disabled)", s[0]);
        Assert.Contains("ChestRoot/7/GetBtn (disabled)", s[0]);
        Assert.Contains("[Analytics] SelectPlane 1", run);
        // The sixth video reaches plane 2 (AD 6): its row offers the claim.
        Assert.Contains("CurrentADNumTxt: 6", s[1]);
        Assert.Contains("BuyBtn/Text: Get", s[1]);
        // Gift 4: no ads for 6 hours; gift 5: coins max(6 * 5, 100), doubled by a video.
        Assert.Contains("[panel] ChestRewardShowPanel", s[2]);
        Assert.Contains("RewardNoAdWithTime/Time/Text: 6:00:00", s[2]);
        Assert.Contains("[Analytics] DoubleADShopVideo", run);
        Assert.Contains("[Analytics] GetNewPlane 2", run);
        Assert.Contains("PlaneRoot/plane_wheel(Clone)", s[3]);
        Assert.Contains("CoinNumLbTxt: 200", s[3]);
        Assert.Contains("ChestRoot/4/Opened", s[4]);
        Assert.Contains("SelectedBtnTxt: In Use", s[4]);
        Assert.DoesNotContain("[Error]", run);
        var p = Player(dir);
        // Plane 2 was claimed with the seventh video count reached, and BuyBtn made it the current
        // plane.
        Assert.Equal(new[] { 0, 1, 2 }, p.unlockedPlanes);
        Assert.Equal(2, p.currentPlaneId);
        Assert.Equal(200, p.coin);
        Assert.Equal(new[] { 4, 5, 6 }, p.unlockedItemsInShop);
        NearNow(p.noADEndTime, 6);
        // Five saved, one from FreeBtn and one doubling gift 5 give 7.
        Assert.Equal(7, Record(dir).rewardVideoWatchedNum);
    }

    [Fact]
    public void AdShopGuidePointsAtTheFirstGiftOnce()
    {
        // One watched video opens the first gift, which the guide points at.
        var dir = Saved(p => p.currentChapterId = 1, r => (r.lastSignupDate, r.rewardVideoWatchedNum) = (now, 1));
        var run = HostRun.Run(dir, "wait 1", "click ADShopBtn", "wait 0.3", "show", "click 1(Clone)", "wait 0.2", "show",
                              "click PassBtn", "wait 0.3", "click Up/BackBtn", "wait 0.3", "click ADShopBtn", "wait 0.3", "show");
        var s = Shows(run);
        Assert.Contains("[panel] GuidePanel", s[0]);
        Assert.Contains("[button] Root/ClickItem/1(Clone)", s[0]);
        Assert.Contains("GuideTxt: Tap to open your gift chest!", s[0]);
        Assert.DoesNotContain("GuidePanel", s[1]);
        Assert.Contains("RewardCoin/RewardNumTxt: 100", s[1]);
        Assert.DoesNotContain("GuidePanel", s[2]);
        Assert.Contains("ChestRoot/1/Opened", s[2]);
        Assert.DoesNotContain("[Error]", run);
        var p = Player(dir);
        // The first gift's reward is taken, so the first double offer is used up.
        Assert.False(p.firstDoubleReward);
        Assert.Equal(100, p.coin);
        Assert.Equal(new[] { 1 }, p.unlockedItemsInShop);
    }

    [Fact]
    public void NoAdsPurchaseUnpaidGrantsNothingAndTheShopStaysUsable()
    {
        var dir = Saved(p => p.currentChapterId = 1, r => r.lastSignupDate = now);
        // The purchase is not paid, so the shop must stay open and FreeBtn still work.
        var run = HostRun.Run(dir, "wait 1", "click ADShopBtn", "wait 0.7", "click NoADBtn", "wait 0.2", "show", "click FreeBtn", "wait 2");
        Assert.Contains("[Store stand-in] purchase noad: unpaid", run);
        Assert.Contains("[panel] ADShopPanel", Shows(run)[0]);
        Assert.Contains("[Analytics] ADShopRewardVideo", run);
        var p = Player(dir);
        Assert.False(p.noAD);
        // No-ads was not extended, so its end time stays under a day from now.
        Assert.True(TimeUtils.GetDateTime(p.noADEndTime) < DateTime.Now.AddDays(1));
        Assert.Equal(1, Record(dir).rewardVideoWatchedNum);
    }
}

/// <summary>Rules of the meta panels on the game booted in-process to its menu.</summary>
public class MetaRuleTests : InProcessGame
{
    /// <summary>
    /// Invokes the button's listeners directly and steps one frame, so what the click starts has
    /// run before the next assert.
    /// </summary>
    static void Click(Button b)
    {
        b.onClick.Invoke();
        EngineHost.Step();
    }

    [Fact]
    public void ShopCountsReachedPlanesNotYetUnlocked()
    {
        BootFor(1.5f);
        List<int> got = null;
        // The callback gets the list of reached, unowned planes each time the watched count
        // changes.
        var counter = new RewardADCounter(l => got = l);
        // Shop planes: plane 1 at 3 videos, 2 at 6, 3 at 9; gifts between them never count.
        Assert.Empty(counter.GetNewPlaneList());
        // Two videos reach no plane, so an empty list is sent.
        SaveStatic.SetRewardVideoWatchedNum(2);
        Assert.Empty(got);
        SaveStatic.SetRewardVideoWatchedNum(6);
        Assert.Equal(new[] { 1, 2 }, got);
        // After owning plane 2, GetNewPlanes resends the list without it.
        SaveStatic.SetUnlockedPlanes(new List<int> { 0, 2 });
        counter.GetNewPlanes();
        Assert.Equal(new[] { 1 }, got);
        // After Dispose the callback gets nothing, yet GetNewPlaneList still works out 1 and 3 at
        // nine videos, since 2 is owned.
        counter.Dispose();
        SaveStatic.SetRewardVideoWatchedNum(9);
        Assert.Equal(new[] { 1 }, got);
        Assert.Equal(new[] { 1, 3 }, counter.GetNewPlaneList());
    }

    [Theory]
    [InlineData(0, 0, 30, 1)]
    [InlineData(0, 4, 59, 4)]
    [InlineData(1, 5, 50, 10)]
    public void OfflineHoursCountWholeAndClampOneToTenWhileTheGamePauses(int days, int hours, int minutes, int paid)
    {
        // The four prices 7 + 8 + 8 + 10 = 33 give ceil(33 / 4 * 3) = ceil(24.75) = 25 an hour.
        Edit<PlayerInfo>(p => (p.bulletPerSecLv, p.bulletAtkLv, p.skillLv, p.rewardLv) = (2, 3, 3, 5));
        BootFor(1.5f);
        var panel = Mgr.uiMgr.Add<OfflineRewardPanel>();
        // Whole hours are counted, then held between 1 and 10. Half an hour pays 1, 4:59 pays 4,
        // and 29 hours pays 10.
        panel.ShowReward(new TimeSpan(days, hours, minutes, 0));
        Assert.True(TimeScaleStatic.IsGamePause());
        // Rate 25 an hour (prices 7, 8, 8, 10).
        Assert.Equal((25 * paid).ToString(), panel.m_panel.RewardNumTxt.text);
        Click(panel.m_panel.CollectBtn);
        // Three seconds let the collect finish, close the panel and unpause.
        EngineHost.Run(3);
        Assert.Null(Mgr.uiMgr.Get<OfflineRewardPanel>());
        Assert.False(TimeScaleStatic.IsGamePause());
        Assert.Equal(25 * paid, SaveStatic.GetCoin());
    }

    [Fact]
    public void APlaneBoughtWithCoinsCostsItsPriceDoubledPerPlaneOwned()
    {
        BootFor(1.5f);
        SaveStatic.SetCoin(3500);
        Assert.True(SaveStatic.BuyPlane(3));   // Cost 1500, one plane owned
        // The failed buy takes no coins and adds no plane.
        Assert.False(SaveStatic.BuyPlane(1));  // 500 * 4 > 500 left
        Assert.Equal(500, SaveStatic.GetCoin());
        Assert.Equal(new[] { 0, 3 }, SaveStatic.GetUnlockedPlanes());
    }

    [Fact]
    public void OfflineVideoPaysTheMultipliedCoinsOnlyWhenVerified()
    {
        BootFor(1.5f);
        var panel = Mgr.uiMgr.Add<OfflineRewardPanel>();
        panel.ShowReward(TimeSpan.FromHours(3));
        var multiplied = long.Parse(panel.m_panel.WatchVideoCoinTxt.text);
        Click(panel.m_panel.WatchVideoBtn);
        // After an unverified video nothing is paid, and both buttons work again.
        VideoUnverified();
        EngineHost.Run(3);
        Assert.Equal(0, SaveStatic.GetCoin());
        Assert.True(panel.m_panel.WatchVideoBtn.interactable && panel.m_panel.CollectBtn.interactable);
        Click(panel.m_panel.WatchVideoBtn);
        // The second video is verified and pays the shown multiplied amount once, closing the
        // panel.
        EngineHost.Run(4);
        Assert.Null(Mgr.uiMgr.Get<OfflineRewardPanel>());
        Assert.Equal((multiplied, 1), (SaveStatic.GetCoin(), SaveStatic.GetRewardVideoWatchedNum()));
    }

    [Fact]
    public void AdShopGiftVideoNotVerifiedPaysNothingAndTheChestStaysToCollect()
    {
        Edit<PlayerInfo>(p => p.currentChapterId = 1);
        Edit<PlayerRecordInfo>(r => { HostRun.SignedInToday(r); r.rewardVideoWatchedNum = 5; });
        BootFor(1.5f);
        var shop = Mgr.uiMgr.Add<ADShopPanel>();
        EngineHost.Run(0.6f);
        // Picks the GetBtn whose parent is named "5", the fifth gift's chest.
        Click(shop.m_panel.GetComponentsInChildren<Button>().First(b => b.name == "GetBtn" && b.transform.parent.name == "5"));
        var chest = Mgr.uiMgr.Get<ChestRewardShowPanel>().m_panel;
        Click(chest.WatchVideoBtn);
        VideoUnverified();
        EngineHost.Run(0.3f);
        // The unverified video leaves the chest panel open with nothing paid.
        Assert.NotNull(Mgr.uiMgr.Get<ChestRewardShowPanel>());
        Assert.Equal(0, SaveStatic.GetCoin());
        // Gift 5: max(6 * 5, 100) coins, collected once.
        Click(chest.CollectBtn);
        EngineHost.Run(1.5f);
        Assert.Null(Mgr.uiMgr.Get<ChestRewardShowPanel>());
        Assert.Equal(100, SaveStatic.GetCoin());
    }

    [Fact]
    public void SignInCellsShowTheDayAndTheVideoDoublesItsCoinsOnce()
    {
        Edit<PlayerInfo>(p => p.currentChapterId = 1);
        // Eight days signed and the last one yesterday, so today is day 9, at index 8.
        Edit<PlayerRecordInfo>(r => (r.signupDays, r.lastSignupDate) = (8, TimeUtils.GetDateTimeStr(DateTime.Now.AddDays(-1))));
        BootFor(1.5f);
        // The panel opened at start, before the video loaded: no double button; a new one has it.
        Assert.False(Mgr.uiMgr.Get<SignupPanel>().m_panel.DoubleBtn.gameObject.activeSelf);
        Click(Mgr.uiMgr.Get<SignupPanel>().m_panel.CancelBtn);
        var panel = Mgr.uiMgr.Add<SignupPanel>();
        var cells = panel.m_panel.GridLygp.GetComponentsInChildren<SignItemCom>();
        Assert.Equal(16, cells.Length);
        for (int i = 0; i < 16; i++)
        {
            // Cells before today show as claimed, index 8 as today and the rest as future days.
            Assert.Equal(i < 8, cells[i].alreadyBG.activeSelf);
            Assert.Equal(i == 8, cells[i].todayBG.activeSelf);
            Assert.Equal(i > 8, cells[i].futureBG.activeSelf);
        }
        // Icon by amount (< 1000 small, < 2000 middle, else big), greyed once claimed.
        Assert.True(cells[4].smallCoinUnactive.activeSelf);
        Assert.True(cells[5].middleCoinUnactive.activeSelf);
        Assert.True(cells[8].bigCoinActive.activeSelf);
        Assert.True(cells[7].middleCoinUnactive.activeSelf && !cells[7].middleCoinActive.activeSelf);

        // Day 9 is 2000 coins, doubled once the video is verified, one video at a time; a collect after it pays nothing.
        Click(panel.m_panel.DoubleBtn);
        bool second = false;
        Mgr.adMgr.ShowRAD(f => second = true, "DoubleADShopVideo");
        // At 0.95 seconds the video is not yet verified, so no coins or count have moved.
        EngineHost.Run(0.95f);
        Assert.Equal((0L, 0), (SaveStatic.GetCoin(), SaveStatic.GetRewardVideoWatchedNum()));
        EngineHost.Run(0.55f);
        Assert.False(second);
        Assert.Contains("[Adjust] SignupDoubleVideo", log.ToString());
        Click(panel.m_panel.CollectBtn);
        // Day 9's 2000 coins doubled come to 4000, and the day is recorded as 9.
        Assert.Equal(4000, SaveStatic.GetCoin());
        Assert.Equal(9, PlayerStatic.GetSignupDays());
        EngineHost.Run(1);
        Assert.Null(Mgr.uiMgr.Get<SignupPanel>());
    }

    [Fact]
    public void ClosingTheTopMaskedPanelPutsTheMaskUnderTheOneLeft()
    {
        Edit<PlayerInfo>(p => p.currentChapterId = 1);
        Edit<PlayerRecordInfo>(SignedInToday);
        BootFor(1.5f);
        var signup = Mgr.uiMgr.Add<SignupPanel>();
        var offline = Mgr.uiMgr.Add<OfflineRewardPanel>();
        // The cast reaches the mask that UIManager keeps.
        var mask = ((UIManager)Mgr.uiMgr).mask.GetComponent<Canvas>();
        // The mask sits one sort order under the top panel.
        Assert.Equal(offline.GetCurrentSortLayer() - 1, mask.sortingOrder);
        Mgr.uiMgr.Close<OfflineRewardPanel>();
        // After the top panel closes, the mask moves down under the sign-in panel.
        Assert.Equal(signup.GetCurrentSortLayer() - 1, mask.sortingOrder);
    }

    [Fact]
    public void AUIManagerFindingTheBuiltRootReusesIt()
    {
        BootFor(1.5f);
        // A second manager over the same assets must find the root already built.
        var again = new UIManager(Mgr.assetMgr, Mgr.cacheMgr, Const.UITYPE, Const.UIMATCH);
        again.Init();
        Assert.True(again.IsInited());
        Assert.Same(Mgr.uiMgr.GetUICam(), again.GetUICam());
    }

    [Fact]
    public void TutorialFinishIsSavedAndALateFinishEventIsIgnored()
    {
        var tutorials = new TutorialManager(Mgr.saveMgr);
        // The two finish events record the tutorial once, and the late one logs no error.
        tutorials.AddTutorial(new BaseTutorial(false));
        EvtDispatcher.Trigger(Events.OnTutorial, 0);
        EvtDispatcher.Trigger(Events.OnTutorialFinish);
        EvtDispatcher.Trigger(Events.OnTutorialFinish);
        Assert.Equal(new[] { 1 }, Mgr.saveMgr.Load<PlayerRecordInfo>().tutorialRecord);
        Assert.DoesNotContain("[Error]", log.ToString());
    }

    [Fact]
    public void ApprovedPurchasesGrantNoAdsAndVipWhichSurviveARestart()
    {
        Edit<PlayerInfo>(p => p.currentChapterId = 1);
        Edit<PlayerRecordInfo>(SignedInToday);
        BootFor(1.5f);
        var vip = Mgr.uiMgr.Add<BigSellPanel>();
        // Unapproved, the buy leaves the panel open and grants no VIP.
        Click(vip.m_panel.BuyBtn);
        EngineHost.Run(0.2f);
        Assert.NotNull(Mgr.uiMgr.Get<BigSellPanel>());
        Assert.False(SaveStatic.IsVIP());

        BillingStandIn.AppStore.ApproveForTest(true);
        Click(vip.m_panel.BuyBtn);
        EngineHost.Run(0.2f);
        Assert.Null(Mgr.uiMgr.Get<BigSellPanel>());
        var p = Mgr.saveMgr.Load<PlayerInfo>();
        Assert.True(p.isVIP && p.noAD);
        // VIP unlocks all ten planes, every third shop item and 100 watched videos.
        Assert.Equal(Enumerable.Range(0, 10), p.unlockedPlanes);
        Assert.Equal(new[] { 0, 3, 6, 9, 12, 15, 18, 21, 24, 27 }, p.unlockedItemsInShop);
        Assert.Equal(100, SaveStatic.GetRewardVideoWatchedNum());

        // The shop's no-ads button: forever, with an end time 99 years on.
        Edit<PlayerInfo>(q => (q.isVIP, q.noAD) = (false, false));
        var shop = Mgr.uiMgr.Add<ADShopPanel>();
        EngineHost.Run(0.6f);
        Click(shop.m_panel.noADBtn);
        EngineHost.Run(0.2f);
        Assert.True(SaveStatic.IsNoAD());
        // The no-ads end time falls in the year 99 years from now.
        Assert.Equal(DateTime.Now.Year + 99, SaveStatic.GetNoADTime().Year);

        // The engine is quit, reset and booted again, and no-ads is still read from the save.
        EngineHost.Quit();
        EngineHost.Reset();
        BootFor(1.5f);
        Assert.True(SaveStatic.IsNoAD());
    }
}
