using System;
using System.Text.RegularExpressions;
using PririTo;
using UnityEngine;
using Xunit;

/// <summary>Job: with fill, the upgrade and AD shop video buttons play a video, then pay and count it.</summary>
public class AdTests
{
    [Fact]
    public void UpgradeAndShopVideosPayAfterTheVideo()
    {
        var dir = HostRun.NewSaveFolder();
        HostRun.Run(dir, "wait 3", "action Pass Level");
        var output = HostRun.Run(dir, "wait 3", "click CancelBtn", "click DamLevelUpBtn", "click AdUpgradeBtn", "wait 2",
            "click ADShopBtn", "wait 1", "click FreeBtn", "wait 2");
        Assert.Contains("[Adjust] ADUpgradeVideo", output);
        Assert.Contains("[Adjust] ADShopRewardVideo", output);
        Assert.DoesNotContain("[Error]", output);
        Assert.Equal(2, HostRun.Player(dir).bulletAtkLv);
        Assert.Equal(2, HostRun.Record(dir).rewardVideoWatchedNum);
    }
}

/// <summary>Ad and analytics rules on the game booted in-process (Pangle stand-in with or without fill).</summary>
[Collection("game")]
public class AdRuleTests : InProcessGame
{
    void Boot(bool fill, int chapter)
    {
        Edit<PlayerInfo>(p => p.currentChapterId = chapter);
        BootFor(3, fill);
    }

    int Count(string line) => Regex.Matches(log.ToString(), "^" + Regex.Escape(line) + "\r?$", RegexOptions.Multiline).Count;

    [Fact]
    public void WithoutFillVideoButtonsHideAndPlainPathsStillPay()
    {
        Boot(false, 1);
        var menu = Mgr.uiMgr.Get<SlideToStartPanel>().m_panel;
        menu.DamLevelUpBtn.onClick.Invoke();
        Assert.False(menu.AdUpgradeBtn.gameObject.activeSelf);
        Assert.False(menu.UpgradeBtn.interactable);

        var signup = Mgr.uiMgr.Get<SignupPanel>().m_panel;
        Assert.False(signup.DoubleBtn.gameObject.activeSelf);
        signup.CollectBtn.onClick.Invoke();
        Assert.Equal(100, SaveStatic.GetCoin());

        var shop = Mgr.uiMgr.Add<ADShopPanel>().m_panel;
        EngineHost.Run(1);
        Assert.False(shop.watchADBtn.interactable);
        Mgr.uiMgr.Close<ADShopPanel>();

        var end = Mgr.uiMgr.Add<ChapterEndPanel>();
        long paid = 0;
        end.InitDatas(c => paid = c);
        end.ShowEndPanel(40);
        Assert.False(end.m_panel.WatchVideoBtn.gameObject.activeSelf);
        end.m_panel.PassBtn.onClick.Invoke();
        EngineHost.Run(3);
        Assert.Equal(40, paid);

        bool? played = null;
        Mgr.adMgr.ShowRAD(f => played = f, "ADShopRewardVideo");
        Assert.False(played);
        Assert.Equal(0, SaveStatic.GetRewardVideoWatchedNum());
        Assert.Equal(0, Count("[Adjust] ADShopRewardVideo"));
        Assert.DoesNotContain("[Error]", log.ToString());
    }

    [Fact]
    public void VideoPaysOnlyAfterTheRewardIsVerified()
    {
        Boot(true, 0);
        var signup = Mgr.uiMgr.Add<SignupPanel>().m_panel;
        Assert.True(signup.DoubleBtn.gameObject.activeSelf);
        signup.DoubleBtn.onClick.Invoke();
        bool second = false;
        Mgr.adMgr.ShowRAD(f => second = true, "DoubleADShopVideo");
        EngineHost.Run(0.95f);   // shown and playing, not yet verified
        Assert.Equal((0L, 0), (SaveStatic.GetCoin(), SaveStatic.GetRewardVideoWatchedNum()));
        EngineHost.Run(0.5f);
        Assert.Equal((200L, 1), (SaveStatic.GetCoin(), SaveStatic.GetRewardVideoWatchedNum()));
        Assert.Equal(1, Count("[Adjust] SignupDoubleVideo"));
        Assert.False(second);   // one video at a time

        EngineHost.Run(1);
        var end = Mgr.uiMgr.Add<ChapterEndPanel>();
        long paid = 0;
        end.InitDatas(c => paid = c);
        end.ShowEndPanel(40);
        end.m_panel.WatchVideoBtn.onClick.Invoke();
        EngineHost.Run(0.95f);
        Assert.Equal(0, paid);
        EngineHost.Run(3);
        Assert.Contains(paid / 40, new long[] { 3, 5, 10, 100 });
        Assert.Equal(1, Count("[Adjust] DoubleChapterRewardVideo"));
        Assert.DoesNotContain("[Error]", log.ToString());
    }

    [Fact]
    public void InterstitialEveryThirdCollectUnlessVipOrNoAds()
    {
        Boot(true, 0);
        void ThreeCollects(Action before)
        {
            before();
            int shown = Count("fullScreenVideoAd show");
            Mgr.adMgr.TryShowIAD();
            Mgr.adMgr.TryShowIAD();
            EngineHost.Run(0.5f);
            Assert.Equal(shown, Count("fullScreenVideoAd show"));
            Mgr.adMgr.TryShowIAD();
            EngineHost.Run(1.5f);
        }
        ThreeCollects(() => { });
        Assert.Equal(1, Count("fullScreenVideoAd show"));
        ThreeCollects(() => Edit<PlayerInfo>(p => p.isVIP = true));
        ThreeCollects(() => Edit<PlayerInfo>(p => (p.isVIP, p.noAD) = (false, true)));
        ThreeCollects(() => { Edit<PlayerInfo>(p => p.noAD = false); SaveStatic.SetNoADTime(DateTime.Now.AddHours(1)); });
        Assert.Equal(1, Count("fullScreenVideoAd show"));
        foreach (var e in new[] { "VIPNoAD", "ForeverNoAD", "TempNoAD" })
            Assert.Equal((1, 1), (Count("[Analytics] " + e), Count("[Adjust] " + e)));
        ThreeCollects(() => SaveStatic.SetNoADTime(DateTime.Now.AddHours(-1)));
        Assert.Equal(2, Count("fullScreenVideoAd show"));
    }

    [Fact]
    public void AnalyticsReachAdjustUnderItsEventNames()
    {
        var analytics = new AnalyticsManager();
        analytics.Init();
        analytics.Event("SelectPlane", "3");
        analytics.Rate(5);
        analytics.Event("Watch5ADToday");
        Assert.Equal((1, 1, 1), (Count("[Adjust] SelectPlane 3"), Count("[Adjust] Rate 5"), Count("[Adjust] 2muqnb")));
    }
}
