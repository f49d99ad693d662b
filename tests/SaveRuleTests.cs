/*
 * Checks the save rules through the static SaveStatic and PlayerStatic helpers: setters that clamp
 * and raise events with the old and new value, upgrade prices and purchases, level formulas, daily
 * sign-up and video counters, offline time, and reload from disk. Values are read back through the
 * helpers or through Mgr.saveMgr.Load, and Edit rewrites stored records directly when a date must
 * lie in the past.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

/// <summary>SaveStatic/PlayerStatic rules through a real SaveManager on a fresh save folder.</summary>
public class SaveRuleTests : GameSave
{
    [Fact]
    public void SettersClampAtZeroAndReportOldAndNew()
    {
        // The listeners record each event's (old, new) pair, so the asserts check both the clamped
        // value and the order of the changes.
        var coins = new List<(long, long)>();
        var chapters = new List<(int, int)>();
        EvtDispatcher.AddListener(Events.OnCoinChange, p => coins.Add(((long)p[0], (long)p[1])));
        EvtDispatcher.AddListener(Events.OnCurrentChapterIdChange, p => chapters.Add(((int)p[0], (int)p[1])));
        SaveStatic.SetCoin(50);
        SaveStatic.SetCoin(-10);
        SaveStatic.IncreaseCoin(30);
        SaveStatic.IncreaseCoin(-100);
        // Traced: 0 to 50, then -10 clamps to 0, then 0 + 30 = 30, then 30 - 100 = -70 clamps to
        // 0. Every setter call raises one event, even when the result is 0.
        Assert.Equal(new[] { (0L, 50L), (50L, 0L), (0L, 30L), (30L, 0L) }, coins);
        Assert.Equal(0, SaveStatic.GetCoin());

        SaveStatic.SetCurrentChapterId(12);
        SaveStatic.SetCurrentChapterId(-3);
        Assert.Equal(new[] { (0, 12), (12, 0) }, chapters);
        SaveStatic.SetHighestScore(-5);
        Assert.Equal(0, SaveStatic.GetHighestScore());
        // The fire-rate level floors at 1, not 0.
        SaveStatic.SetBulletPerSecLv(0);
        Assert.Equal(1, SaveStatic.GetBulletPerSecLv());
    }

    [Fact]
    public void BuyingAnUpgradeChargesTheLevelPriceOrRefuses()
    {
        Assert.Equal(6, SaveStatic.GetLevelUpCoin(1));   // round(5 * 1.15^lv)
        // 5 * 1.15^10 ≈ 20.2 rounds to 20, and 5 * 1.15^20 ≈ 81.8 rounds to 82.
        Assert.Equal(20, SaveStatic.GetLevelUpCoin(10));
        Assert.Equal(82, SaveStatic.GetLevelUpCoin(20));

        SaveStatic.SetCurrentChapterId(3);
        SaveStatic.SetCoin(12);
        Assert.True(SaveStatic.HasNoUpgrade());
        // With 12 coins, the speed level 1 to 2 costs 6, leaving 6.
        Assert.True(SaveStatic.BuySpdLevel());
        Assert.True(SaveStatic.BuyDamLevel());      // price 6 == coin 6 is enough
        Assert.False(SaveStatic.BuyRewardLevel());  // 0 coins left
        var p = Mgr.saveMgr.Load<PlayerInfo>();
        // A speed or damage purchase stores the current chapter (3) in upgradeInChapter, and
        // HasNoUpgrade then turns false.
        Assert.Equal((0L, 2, 2, 1, 3), (p.coin, p.bulletPerSecLv, p.bulletAtkLv, p.rewardLv, p.upgradeInChapter));
        Assert.False(SaveStatic.HasNoUpgrade());

        // Skill and reward upgrades do not mark the chapter.
        SaveStatic.SetCurrentChapterId(5);
        // Skill level 1 to 2 costs 6; upgradeInChapter keeps the 3 from the earlier purchase.
        SaveStatic.SetCoin(6);
        Assert.True(SaveStatic.BuySkillLevel());
        p = Mgr.saveMgr.Load<PlayerInfo>();
        Assert.Equal((0L, 2, 3), (p.coin, p.skillLv, p.upgradeInChapter));
    }

    [Fact]
    public void LevelFormulas()
    {
        Assert.Equal(14, SaveStatic.GetBulletPerSec());
        Assert.Equal(1.0f, SaveStatic.GetBulletAtk(), 4);
        Assert.Equal(1.0f, SaveStatic.GetReward(), 4);
        Assert.Equal(39f, SaveStatic.GetSkill(), 3);
        // At level 1 all four prices are 6, so the offline reward is ceil(24 / 4 * 3) = 18.
        Assert.Equal(18, SaveStatic.GetOfflineCoin());

        SaveStatic.SetBulletPerSecLv(2);
        SaveStatic.SetBulletAtkLv(3);
        SaveStatic.SetSkillLv(3);
        SaveStatic.SetRewardLv(5);
        Assert.Equal(16, SaveStatic.GetBulletPerSec());
        Assert.Equal(1.2f, SaveStatic.GetBulletAtk(), 4);
        Assert.Equal(54f, SaveStatic.GetSkill(), 3);
        Assert.Equal(1.2f, SaveStatic.GetReward(), 4);
        // Prices 7 + 8 + 8 + 10 = 33: average 8 (whole coins), offline ceil(33/4*3) = 25.
        Assert.Equal(8, SaveStatic.GetAverLevelUpCoin());
        Assert.Equal(25, SaveStatic.GetOfflineCoin());
        Edit<PlayerInfo>(p => p.isVIP = true);
        // VIP raises the reward multiplier from 1.2 to 1.4.
        Assert.Equal(1.4f, SaveStatic.GetReward(), 4);
    }

    [Fact]
    public void SignupOncePerCalendarDay()
    {
        Assert.True(PlayerStatic.CanSignup());
        Assert.True(PlayerStatic.Signup());
        Assert.False(PlayerStatic.CanSignup());
        Assert.False(PlayerStatic.Signup());
        Assert.Equal(1, PlayerStatic.GetSignupDays());

        // Yesterday 23:59:59 counts as another day, although less than 24 h ago.
        Edit<PlayerRecordInfo>(r => r.lastSignupDate = TimeUtils.GetDateTimeStr(DateTime.Today.AddSeconds(-1)));
        Assert.True(PlayerStatic.CanSignup());
        Assert.True(PlayerStatic.Signup());
        Assert.Equal(2, PlayerStatic.GetSignupDays());
    }

    [Fact]
    public void VideosTodayCountFromOneOnANewDay()
    {
        // The last video is dated yesterday, so today's count restarts, and the two calls give 2
        // rather than adding to an old total.
        Edit<PlayerRecordInfo>(r => r.lastWatchADTime = TimeUtils.GetDateTimeStr(DateTime.Today.AddSeconds(-1)));
        PlayerStatic.RecordWatchRewardAD();
        PlayerStatic.RecordWatchRewardAD();
        Assert.Equal(2, PlayerStatic.GetTodayWatchRewardADTime());
        Assert.Equal(DateTime.Today, PlayerStatic.GetLastWatchADTime().Date);
    }

    [Fact]
    public void OfflineTimeIsTheGapEitherWay()
    {
        var open = new DateTime(2024, 5, 1, 12, 0, 0);
        Edit<PlayerRecordInfo>(r => (r.lastLeaveGameDate, r.lastOpenGameDate) = (TimeUtils.GetDateTimeStr(open.AddHours(-3)), TimeUtils.GetDateTimeStr(open)));
        Assert.Equal(TimeSpan.FromHours(3), PlayerStatic.GetOfflineTime());
        // With leave two hours after open, the gap is still positive, so the result is the
        // absolute difference.
        Edit<PlayerRecordInfo>(r => r.lastLeaveGameDate = TimeUtils.GetDateTimeStr(open.AddHours(2)));
        Assert.Equal(TimeSpan.FromHours(2), PlayerStatic.GetOfflineTime());
    }

    [Fact]
    public void SavesSurviveARestartAndAMissingFileComesBackWithDefaults()
    {
        SaveStatic.SetCoin(77);
        SaveStatic.SetNoAD(true);
        SaveStatic.SetSound(false);
        // A new SaveManager has to read the values back from disk, which shows that they were
        // written.
        NewSaveManager();
        Assert.Equal(77, SaveStatic.GetCoin());
        Assert.True(SaveStatic.IsNoAD());
        Assert.False(SaveStatic.GetSound());

        File.Delete(Path.Combine(dir, "playerinfo.sav"));
        // Reading after the file is gone yields defaults (0 coins, only plane 0 unlocked) and
        // writes the file again.
        Assert.Equal(0, SaveStatic.GetCoin());
        Assert.Equal(new List<int> { 0 }, SaveStatic.GetUnlockedPlanes());
        Assert.True(File.Exists(Path.Combine(dir, "playerinfo.sav")));
        // Saving a type that is not a save record throws.
        Assert.ThrowsAny<Exception>(() => Mgr.saveMgr.Save("no save type"));
    }
}
