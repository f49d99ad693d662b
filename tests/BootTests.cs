using System.IO;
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
