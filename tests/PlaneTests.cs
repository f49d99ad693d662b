using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Jobs C6.2–C6.10: each plane, the current one in the save, flies in normal chapter 1 (here a Yellow wave, then a Blue
/// one 4 s later), takes the Yellow zone's colour, charges its skill bar by firing at Yellow enemies, fires its skill,
/// and the skill kills (the host logs each kill with its eHitComType). Fire-rate level 20 fills the bar in the first wave;
/// Thunder, Invincible and Retinue, whose skill must reach the Blue wave, fire at level 12 so the Yellow wave lasts till then.
/// </summary>
public class PlaneTests
{
    static readonly string[] Prefabs = { "plane_normal", "plane_thunder", "plane_wheel", "plane_bomb", "plane_blade",
        "plane_energyBall", "plane_blackHole", "plane_invincible", "plane_retinue", "plane_white" };

    [Theory]
    // Thunder: the plane is never Blue, so a Blue enemy shot dead is the skill's all-colour burst (bullet2).
    [InlineData(1, "BulletLayer/bullet2/Skins/All", "Blue by Bullet", 12)]
    [InlineData(2, "BulletLayer/wheel(Clone)/Wheel", "by Wheel")]
    [InlineData(3, "BulletLayer/bomb(Clone)", "by Explode")]
    [InlineData(4, "blade(Clone)/Rig/Blade1", "by Blade")]
    [InlineData(5, "BulletLayer/energyBall(Clone)", "by EnergyBall")]
    // BlackHole: its bomb flies, then the hole kills.
    [InlineData(6, "BulletLayer/bomb(Clone)", "by BlackHole")]
    // Invincible: shield and all-colour fire, so the Yellow plane shoots Blue enemies.
    [InlineData(7, "plane_invincible(Clone)/protection(Clone)", "Blue by Bullet", 12)]
    // Retinue: the drones fire all-colour bullets (bullet3) at the Blue wave the Yellow plane cannot shoot.
    [InlineData(8, "BulletLayer/bullet3", "Blue by Bullet", 12)]
    // White: the escort fighter fires the light wave.
    [InlineData(9, "BulletLayer/normalPlaneSkill(Clone)", "by LightWave")]
    public void PlaneChargesFiresAndKillsWithItsSkill(int planeId, string fired, string kill, int fireLv = 20)
    {
        var dir = HostRun.Saved(player =>
        {
            player.currentPlaneId = planeId;
            player.unlockedPlanes.Add(planeId);
            player.currentChapterId = 1;
            player.bulletPerSecLv = fireLv;
            player.skillLv = 10;
        }, HostRun.SignedInToday);

        // Start, fly into the Yellow zone and back up, then keep the finger moving (no slow motion) with a look every 0.5 s.
        var commands = new List<string> { "wait 1", "click NormalModeBtn", "wait 1.5", "press TouchStartBtn",
            "drag 150 -280 0.5", "drag -150 380 0.5", "show" };
        for (int i = 0; i < 14; i++)
            commands.AddRange(new[] { "drag 0 5 0.5", "show" });
        var output = HostRun.Run(dir, commands.ToArray());
        var shows = HostRun.Shows(output);

        Assert.DoesNotContain("[Error]", output);
        Assert.Contains($"ObjectsLayer/{Prefabs[planeId]}(Clone)/skillProgress(Clone)/Bar1", shows[0]);
        // The plane took the Yellow zone's colour (White keeps All) and is never Blue.
        Assert.DoesNotContain(shows, s => s.Contains(Prefabs[planeId] + "(Clone)/Skins/Blue"));
        // The bar rises as the plane fires, then empties when the skill fires and stays empty while it runs.
        var fills = Regex.Matches(output, @"skillProgress\(Clone\)/Bar1 fill ([\d.]+)")
            .Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToList();
        int top = Enumerable.Range(1, fills.Count - 1).First(i => fills[i] < fills[i - 1]) - 1;
        Assert.True(top > 0 && fills[0] > 0 && fills[top] > fills[0], string.Join(" ", fills));
        Assert.Equal(0f, fills[top + 1]);
        Assert.Contains(shows.Skip(top + 1), s => s.Contains(fired));
        // A kill by the skill.
        Assert.Matches(@"\[kill\] .*" + kill, output);
    }
}
