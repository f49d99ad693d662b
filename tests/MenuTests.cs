/*
 * Each test writes a fresh save folder with HostRun.Saved, runs the host process on a command
 * script, and checks two things: the text each `show` printed and the save files read back after
 * the host quits. The script is the only control the test has over the host. `show` outputs are
 * matched by position, so s[0], s[1] and so on follow the order of `show` in the script. Any
 * command that moves time forward (`wait`) has to come before the `show` that should see its
 * effect. Ago and Playing build the save edits that the tests reuse.
 */
using System;
using PririTo;
using Xunit;
using static HostRun;

/// <summary>Jobs of the main menu (SlideToStartPanel), each run through the host from a save written before the start.</summary>
public class MenuTests
{
    /// <summary>
    /// Gives a date string `minutes` in the past, in the game's own format from TimeUtils, so a
    /// save can claim the game was last opened or left that long ago. Ago(61) is just over an hour
    /// and Ago(59) just under.
    /// </summary>
    static string Ago(double minutes) => TimeUtils.GetDateTimeStr(DateTime.Now.AddMinutes(-minutes));

    /// <summary>Past chapter 0 with one upgrade bought (no forced guide) and signed in today.</summary>
    static void Playing(PlayerInfo p, int chapter)
    {
        // Only the player file is changed here, so tests that need today's sign-in done also pass
        // SignedInToday for the record.
        p.currentChapterId = chapter;
        p.bulletAtkLv = 2;
    }

    [Fact]
    public void ProgressSummaryShowsChaptersBestScoreCoinsAndVipBadge()
    {
        // Coins 1234 and best score 5600 print shortened, as 1.2K and 5.6K. After the tester
        // action, 1234 + 1005 = 2239 prints as 2.2K in the second show.
        var dir = Saved(p => { Playing(p, 5); p.coin = 1234; p.highestScore = 5600; p.isVIP = true; }, SignedInToday);
        var s = Shows(HostRun.Run(dir, "wait 1", "show", "action Add 1005 Coin", "show"));
        // With currentChapterId 5 the strip reads 5, 6, 7, so the current chapter shown is one
        // past the saved id.
        foreach (var line in new[] { "PrevChapterIdTxt: 5", "CurChapterIdTxt: 6", "NextChapterIdTxt: 7", "HighScoreTxt: 5.6K", "CoinNumLbTxt: 1.2K", "[image] UpPart/VIP" })
            Assert.Contains(line, s[0]);
        Assert.Contains("CoinNumLbTxt: 2.2K", s[1]);
    }

    [Fact]
    public void PlanePreviewIsRebuiltWhenAnotherPlaneIsTaken()
    {
        // Three watched videos let the AD shop's BuyBtn claim plane 1 without coins.
        var dir = Saved(p => Playing(p, 5), r => { SignedInToday(r); r.rewardVideoWatchedNum = 3; });
        // The first show is the menu before the shop opens, and the second is the menu after
        // coming back through Up/BackBtn.
        var s = Shows(HostRun.Run(dir, "wait 1", "show", "click ADShopBtn", "wait 1", "click BuyBtn", "wait 1", "click Up/BackBtn", "wait 1", "show"));
        Assert.Contains("PlaneRoot/plane_normal(Clone)/Skins/Red", s[0]);
        Assert.Contains("PlaneRoot/plane_thunder(Clone)/Skins/Red", s[1]);
        // The old preview instance must be gone from the output, not only joined by the new one.
        Assert.DoesNotContain("plane_normal", s[1]);
        Assert.Equal(1, Player(dir).currentPlaneId);
    }

    [Fact]
    public void UpgradeTabsShowTitleValueAndPrice()
    {
        var dir = Saved(p => { p.currentChapterId = 5; (p.bulletAtkLv, p.bulletPerSecLv, p.skillLv, p.rewardLv, p.coin) = (3, 2, 3, 5, 100); }, SignedInToday);
        // Each tab click is followed by a show, so s[i] lines up with tabs[i] below.
        var s = Shows(HostRun.Run(dir, "wait 1", "click DamLevelUpBtn", "show", "click SpdLevelUpBtn", "show", "click SkillLevelUpBtn", "show", "click CoinLevelUpBtn", "show"));
        // atk 0.9+0.1*3; 12+2*2 bullets/s; skill (12+3)*1.2*3 = 54 -> (54-39)/39+1; reward 1+4*0.05. Price round(5*1.15^lv).
        var tabs = new[] { ("Firepower", "120%", "8"), ("Fire Rate", "16", "7"), ("Skill", "138%", "8"), ("Coin Bonus", "120%", "10") };
        for (int i = 0; i < tabs.Length; i++)
        {
            // The trailing newline pins the whole value, so "120%" can't match a longer text such
            // as "1200%".
            Assert.Contains("InfoTitleTxt: " + tabs[i].Item1 + "\n", s[i]);
            Assert.Contains("DetailTxt: " + tabs[i].Item2 + "\n", s[i]);
            Assert.Contains("UpgradePriceLbTxt: " + tabs[i].Item3 + "\n", s[i]);
        }
        // This save never sets isVIP, so the badge line must be absent.
        Assert.DoesNotContain("UpPart/VIP", s[0]);
    }

    [Fact]
    public void BuyWithCoinsThenVideoUpgradeWhenShortPaysOnlyOnVerify()
    {
        // At fire-rate level 2 the price is round(5 * 1.15^2) = round(6.61) = 7, exactly the 7
        // coins saved, so the plain UpgradeBtn can buy once.
        var dir = Saved(p => { Playing(p, 5); p.bulletPerSecLv = 2; p.coin = 7; }, SignedInToday);
        var output = HostRun.Run(dir, "wait 1", "click UpgradeBtn", "show", "click AdUpgradeBtn", "wait 0.5", "show", "wait 1.5", "show");
        var s = Shows(output);
        // Bought level 3 for 7 coins; 0 < 8 with a video ready.
        Assert.Contains("DetailTxt: 18\n", s[0]);
        Assert.Contains("[button] BottomPart/AdUpgradeBtn\n", s[0]);
        Assert.DoesNotContain("[button] BottomPart/UpgradeBtn", s[0]);
        // Half a second after the video starts, nothing is paid yet and the level is still 3.
        Assert.Contains("DetailTxt: 18\n", s[1]);
        // Rewarded: level 4; no video ready while it reloads, so the paid button is disabled.
        Assert.Contains("DetailTxt: 20\n", s[2]);
        Assert.Contains("[button] BottomPart/UpgradeBtn (disabled)", s[2]);
        var p = Player(dir);
        Assert.Equal((0L, 4, 5), (p.coin, p.bulletPerSecLv, p.upgradeInChapter));
        // Only the verified video counts toward the watched total.
        Assert.Equal(1, Record(dir).rewardVideoWatchedNum);
        Assert.Contains("[Adjust] ADUpgradeVideo", output);
    }

    [Fact]
    public void FreeUpgradeIsSpentOnTheSelectedTab()
    {
        var dir = Saved(p => { Playing(p, 5); p.skillLv = 2; p.freeUpgradeTime = 1; }, SignedInToday);
        var s = Shows(HostRun.Run(dir, "wait 1", "click SkillLevelUpBtn", "show", "click FreeUpgradeBtn", "show"));
        Assert.Contains("[button] BottomPart/FreeUpgradeBtn", s[0]);
        Assert.DoesNotContain("[button] BottomPart/UpgradeBtn", s[0]);
        // The free button replaces the paid one while freeUpgradeTime is above zero.
        Assert.Contains("DetailTxt: 118%", s[0]);
        Assert.Contains("DetailTxt: 138%", s[1]);
        Assert.DoesNotContain("FreeUpgradeBtn", s[1]);
        var p = Player(dir);
        // Coins stay at 0, so the free upgrade took nothing from the player.
        Assert.Equal((3, 0, 0L), (p.skillLv, p.freeUpgradeTime, p.coin));
    }

    [Fact]
    public void ForcedFirstUpgradeAtChapter3TopsUpCoinsAndSkipsSignInAndOffline()
    {
        // Chapter 3 with no upgrade bought and no sign-in date, three hours away: both the sign-in
        // and the offline panel would be due without the forced guide.
        var dir = Saved(p => { p.currentChapterId = 3; p.coin = 10; }, r => r.lastLeaveGameDate = r.lastOpenGameDate = Ago(180));
        var opened = Record(dir).lastOpenGameDate;
        var output = HostRun.Run(dir, "wait 1", "show", "click UpgradeBtn", "show");
        var s = Shows(output);
        Assert.Contains("[Analytics] ForceUpgrade", output);
        // The 10 saved coins are topped up to 50 before the guide points at UpgradeBtn.
        Assert.Contains("CoinNumLbTxt: 50", s[0]);
        Assert.Contains("[image] UpgradeMask", s[0]);
        Assert.Contains("[image] UpgradeMask/Arrow", s[0]);
        Assert.DoesNotContain("SignupPanel", output);
        Assert.DoesNotContain("OfflineRewardPanel", output);
        Assert.DoesNotContain("UpgradeMask", s[1]);
        Assert.DoesNotContain("Arrow", s[1]);
        var p = Player(dir);
        // Paying the level-1 price of 6 out of 50 leaves 44, and fire rate reaches level 2.
        Assert.Equal((44L, 2, false), (p.coin, p.bulletPerSecLv, p.firstOpenShop));
        // The open date is untouched because the offline counter never ran.
        Assert.Equal(opened, Record(dir).lastOpenGameDate);
    }

    [Fact]
    public void SettingsTogglesAreSavedAndApplied()
    {
        var dir = Saved(p => Playing(p, 2), SignedInToday);
        // The shows come in this order: s[0] is the menu, s[1] the settings just opened, s[2]
        // after the three toggles, and s[3] after ConfigBtn closes it. Then normal mode starts and
        // the touch, press and drags fly the plane before s[4].
        var output = HostRun.Run(dir, "wait 1", "show", "click ConfigBtn", "show", "click SoundBtn", "click BGMBtn", "click VibrateBtn", "show",
            "click ConfigBtn", "show", "click NormalModeBtn", "wait 1.5", "press TouchStartBtn", "wait 0.3",
            "drag 150 -300 0.5", "drag 0 300 0.3", "drag 0 1 4", "show");
        var s = Shows(output);
        // Before settings open, no toggle is on screen.
        Assert.DoesNotContain("VibrateBtn", s[0]);
        foreach (var on in new[] { "VibrateBtn/VibrateOnImg", "SoundBtn/SoundOnImg", "BGMBtn/BGMOnImg" })
            Assert.Contains(on, s[1]);
        // Muted sound and music show as volume 0 on the menu music and on the click sound.
        foreach (var off in new[] { "VibrateBtn/VibrateOffImg", "SoundBtn/SoundOffImg", "BGMBtn/BGMOffImg", "[audio] bgm_01-1 volume 0", "[audio] menu_click_08 volume 0" })
            Assert.Contains(off, s[2]);
        Assert.DoesNotContain("SoundBtn", s[3]);
        var set = Read<SettingInfo>(dir);
        Assert.Equal((false, false, false), (set.sound, set.bgm, set.vibrate));
        // Flown into the yellow zone, the plane kills yellow enemies (progress moves) without a buzz.
        Assert.Matches(@"ProgressText: [1-9]", s[4]);
        // The host prints a bare "Vibrate" line for a buzz, so its absence shows the saved toggle
        // held during play.
        Assert.DoesNotContain("\nVibrate\n", output);
    }

    [Fact]
    public void SignInFirstThenOfflineCounterOtherwiseCounterAtOnce()
    {
        // 61 minutes away with no sign-in date: the sign-in panel comes first and the offline
        // panel waits until it closes.
        var due = Saved(p => Playing(p, 5), r => r.lastLeaveGameDate = r.lastOpenGameDate = Ago(61));
        var s = Shows(HostRun.Run(due, "wait 1", "show", "click CancelBtn", "wait 1", "show"));
        Assert.Contains("[panel] SignupPanel", s[0]);
        Assert.DoesNotContain("OfflineRewardPanel", s[0]);
        Assert.Contains("[panel] OfflineRewardPanel", s[1]);

        // Signed in today and away under an hour: no panel, but the counter stamps the login.
        var done = Saved(p => Playing(p, 5), r => { SignedInToday(r); r.lastLeaveGameDate = r.lastOpenGameDate = Ago(59); });
        var output = HostRun.Run(done, "wait 1", "show");
        Assert.DoesNotContain("SignupPanel", output);
        Assert.DoesNotContain("OfflineRewardPanel", output);
        var opened = TimeUtils.GetDateTime(Record(done).lastOpenGameDate);
        // The saved open date must be this run's, within a minute of now.
        Assert.True(DateTime.Now - opened < TimeSpan.FromMinutes(1), opened.ToString());
    }

    [Fact]
    public void NormalStartSlidesOutAndEndlessStaysLockedBelowChapter10()
    {
        // Chapter 9 is just under the endless limit of 10.
        var dir = Saved(p => Playing(p, 9), SignedInToday);
        var output = HostRun.Run(dir, "wait 1", "show", "click EndlessModeBtn", "click NormalModeBtn", "wait 0.5", "show", "wait 1", "show");
        var s = Shows(output);
        Assert.Contains("[button] MiddlePart/EndlessModeBtn (disabled)", s[0]);
        Assert.Contains("[image] MiddlePart/EndlessModeBtn/EndlessMask", s[0]);
        // The host refuses to click a disabled button and says so, so EndlessModeBtn did nothing.
        Assert.Contains("refused: EndlessModeBtn is not interactable", output);
        // Half a second after NormalModeBtn the menu is still sliding out, and a second later the
        // game info panel has replaced it.
        Assert.Contains("[panel] SlideToStartPanel", s[1]);
        Assert.DoesNotContain("SlideToStartPanel", s[2]);
        Assert.Contains("[panel] GameInfoPanel", s[2]);

        dir = Saved(p => Playing(p, 10), SignedInToday);
        s = Shows(HostRun.Run(dir, "wait 1", "show", "click EndlessModeBtn", "wait 1.5", "show"));
        Assert.Contains("[button] MiddlePart/EndlessModeBtn\n", s[0]);
        Assert.DoesNotContain("EndlessMask", s[0]);
        Assert.DoesNotContain("SlideToStartPanel", s[1]);
        Assert.Contains("[panel] EndlessGameInfoPanel", s[1]);
    }

    [Fact]
    public void AdShopBadgeCountsClaimablePlanesBuyMoneyClicksAndStoreButtonsStayHidden()
    {
        // The big sale is running with an end far in the future, yet its button and the no-ads
        // button must stay hidden on the menu.
        var dir = Saved(p => { Playing(p, 5); p.startBigSell = true; p.bigSellEndTime = "2099-01-01 00:00:00"; },
            r => { SignedInToday(r); r.rewardVideoWatchedNum = 2; });
        // Each `action Add AD` adds one watched video: 2 becomes 3, then 6 after three more.
        var s = Shows(HostRun.Run(dir, "wait 1", "show", "action Add AD", "show", "action Add AD", "action Add AD", "action Add AD",
            "click BuyMoneyBtn", "show", "click ADShopBtn", "wait 1", "show"));
        Assert.DoesNotContain("NotificationGo", s[0]);
        // No click sound has played before BuyMoneyBtn is pressed.
        Assert.DoesNotContain("menu_click", s[0]);
        Assert.DoesNotContain("NoADBtn", s[0]);
        Assert.DoesNotContain("BigSellBtn", s[0]);
        // ShopData planes need 3 and 6 videos.
        Assert.Contains("ADShopNotificationTxt: 1\n", s[1]);
        Assert.Contains("ADShopNotificationTxt: 2\n", s[2]);
        Assert.Contains("[audio] menu_click_08 volume 1", s[2]);
        Assert.Contains("[panel] ADShopPanel", s[3]);
    }

    [Fact]
    public void FirstRunMenuThenTesterActionsChangeCoinsAdsAndChapter()
    {
        // Only coins are set, so this is a first run with no upgrade or sign-in history.
        var dir = Saved(p => p.coin = 10);
        var output = HostRun.Run(dir, "wait 1", "show", "action Add 1005 Coin", "action Add AD", "action Pass Level", "action Pass Level");
        var s = Shows(output)[0];
        Assert.Contains("CurChapterIdTxt: 1", s);
        foreach (var hidden in new[] { "PrevChapter", "PreImg", "UpPart", "BottomPart", "SignupPanel" })
            Assert.DoesNotContain(hidden, s);
        // None of the four tester actions may be answered with "no action".
        Assert.DoesNotContain("no action", output);
        var p = Player(dir);
        // 10 + 1005 = 1015 coins, and the two Pass Level actions leave chapter 2.
        Assert.Equal((1015L, 2), (p.coin, p.currentChapterId));
        Assert.Equal(1, Record(dir).rewardVideoWatchedNum);
    }
}
