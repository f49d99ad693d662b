using System.IO;
using PririTo;
using UnityEngine;
using Xunit;

/// <summary>Job: start on a clean clone shows the first-run menu and writes the saves; a second start keeps them.</summary>
public class BootTests
{
    [Fact]
    public void FirstStartShowsReducedMenuAndSecondStartKeepsSaves()
    {
        var dir = HostRun.NewSaveFolder();
        var first = HostRun.Run(dir, "wait 3", "show", "action Add 1005 Coin");
        Assert.Contains("[panel] SlideToStartPanel", first);
        Assert.Contains("[button] MiddlePart/NormalModeBtn", first);
        // Chapter 0 hides the upgrade and bottom parts.
        Assert.DoesNotContain("UpgradeBtn", first);
        Assert.DoesNotContain("LevelUpBtn", first);
        Assert.DoesNotContain("[Error]", first);
        Assert.DoesNotContain("Exception", first);
        foreach (var f in new[] { "playerinfo", "setting", "playerrecord" })
            Assert.True(File.Exists(Path.Combine(dir, f + ".sav")), f);

        var second = HostRun.Run(dir, "wait 3", "show");
        Assert.Contains("[panel] SlideToStartPanel", second);
        Assert.DoesNotContain("[Error]", second);
        Assert.Equal(1005, HostRun.Player(dir).coin);
    }
}

/// <summary>Framework rules on the engine in-process: the sound manager and the bouncing ball.</summary>
public class FrameworkRuleTests : InProcessGame
{
    [Fact]
    public void ANewAudioManagerTakesOverTheSoundRootAlreadyThere()
    {
        BootFor(3);
        var audio = new GameAudioManager(Mgr.assetMgr, Mgr.saveMgr);
        audio.Init();
        audio.PlayMusic("bgm_01-1", 1);
        Assert.Single(Object.FindObjectsOfType<AudioListener>());
        Assert.Equal(2, GameObject.Find("soundRoot").transform.childCount);   // the boot's music and this one
    }

    [Fact]
    public void ARollingBallKeepsItsPlaceThroughAPausedFrame()
    {
        var ball = new GameObject("Ball").AddComponent<BallCom>();
        ball.transform.position = new Vector3(0, BallCom.m_radius, 0);
        ball.FlyTo(new Vector3(3, BallCom.m_radius, 0), 0.1f);
        for (int i = 0; i < 60 && ball.m_ballState != BallCom.BallState.Rolling; i++)
            EngineHost.Step();
        Assert.Equal(BallCom.BallState.Rolling, ball.m_ballState);
        Time.timeScale = 0;
        EngineHost.Step();
        Time.timeScale = 1;
        EngineHost.Step();
        Assert.False(float.IsNaN(ball.transform.position.x));
    }
}
