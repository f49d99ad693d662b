using System;
using System.Text.RegularExpressions;
using PririTo;
using UnityEngine;
using Xunit;

/// <summary>Ad and analytics rules on the game booted in-process (Pangle stand-in with or without fill).</summary>
[Collection("game")]
public class AdRuleTests : InProcessGame
{
    /// <summary>
    /// The edit must come before BootFor, because the boot loads the save it finds; the boot then
    /// runs for three seconds of engine time.
    /// </summary>
    void Boot(bool fill, int chapter)
    {
        Edit<PlayerInfo>(p => p.currentChapterId = chapter);
        BootFor(3, fill);
    }

    /// <summary>
    /// The ^ and \r?$ anchors in Multiline mode make a line count only when it is the whole log
    /// line, with LF or CRLF ends, so "[Adjust] Rate 5" would not also match a "[Adjust] Rate 50"
    /// line.
    /// </summary>
    int Count(string line) => Regex.Matches(log.ToString(), "^" + Regex.Escape(line) + "\r?$", RegexOptions.Multiline).Count;

    [Fact]
    public void WithoutFillVideoButtonsHideAndPlainPathsStillPay()
    {
        // Chapter 1 rather than 0, since chapter 0 hides the upgrade buttons checked just below.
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
        // InitDatas takes the payout callback, so paid records what the pass button hands over
        // once the three-second run lets it finish.
        end.InitDatas(c => paid = c);
        end.ShowEndPanel(40);
        Assert.False(end.m_panel.WatchVideoBtn.gameObject.activeSelf);
        end.m_panel.PassBtn.onClick.Invoke();
        EngineHost.Run(3);
        Assert.Equal(40, paid);

        bool? played = null;
        // With no fill, ShowRAD answers false before any engine time passes, and neither the
        // watched counter nor the Adjust event moves.
        Mgr.adMgr.ShowRAD(f => played = f, "ADShopRewardVideo");
        Assert.False(played);
        Assert.Equal(0, SaveStatic.GetRewardVideoWatchedNum());
        Assert.Equal(0, Count("[Adjust] ADShopRewardVideo"));
        Assert.DoesNotContain("[Error]", log.ToString());
    }

    [Fact]
    public void AVideoNotVerifiedOrFailingAnswersFalseAndCountsNothing()
    {
        Boot(true, 1);
        var answers = new System.Collections.Generic.List<bool>();
        // Three videos in a row: the first is reported unverified and answers false, the second
        // gets no injected callback and answers true after two seconds, and the third gets
        // OnVideoError and answers false; only the true one is counted and logged.
        Mgr.adMgr.ShowRAD(answers.Add, "ADShopRewardVideo");
        VideoUnverified();
        EngineHost.Run(2);
        Mgr.adMgr.ShowRAD(answers.Add, "ADShopRewardVideo");
        EngineHost.Run(2);
        Mgr.adMgr.ShowRAD(answers.Add, "ADShopRewardVideo");
        VideoListener().OnVideoError();
        Assert.Equal(new[] { false, true, false }, answers);
        Assert.Equal(1, SaveStatic.GetRewardVideoWatchedNum());
        Assert.Equal(1, Count("[Adjust] ADShopRewardVideo"));
    }

    [Fact]
    public void ChapterEndVideoNotVerifiedLeavesOnlyTheCollect()
    {
        Boot(true, 1);
        var end = Mgr.uiMgr.Add<ChapterEndPanel>();
        long paid = 0;
        end.InitDatas(c => paid = c);
        end.ShowEndPanel(40);
        end.m_panel.WatchVideoBtn.onClick.Invoke();
        VideoUnverified();
        EngineHost.Run(3);
        Assert.Equal(0, paid);
        end.m_panel.PassBtn.onClick.Invoke();
        EngineHost.Run(3);
        Assert.Equal(40, paid);
    }

    [Fact]
    public void InterstitialEveryThirdCollectUnlessVipOrNoAds()
    {
        Boot(true, 0);
        // Each round calls TryShowIAD three times; no interstitial may appear after the first two
        // (checked after half a second), and only the third call may show one.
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
        // Still one show, so VIP, permanent no-ads and a no-ads time an hour ahead each blocked
        // the third collect.
        Assert.Equal(1, Count("fullScreenVideoAd show"));
        foreach (var e in new[] { "VIPNoAD", "ForeverNoAD", "TempNoAD" })
            Assert.Equal((1, 1), (Count("[Analytics] " + e), Count("[Adjust] " + e)));
        // A no-ads time an hour in the past no longer blocks, so this round's third collect shows
        // the second interstitial.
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
        // SelectPlane and Rate reach Adjust under their own names with the argument appended,
        // while Watch5ADToday is sent under a different token.
        Assert.Equal((1, 1, 1), (Count("[Adjust] SelectPlane 3"), Count("[Adjust] Rate 5"), Count("[Adjust] 2muqnb")));
    }
}
