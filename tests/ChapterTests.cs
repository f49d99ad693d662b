/*
 * Tests the game two ways: by starting the headless host as a child process and reading the text
 * it prints, or by booting the engine inside the test process and calling game objects directly.
 * `ChapterTests` plays through the host, either in one batch of commands or live through `Live`,
 * which writes commands to the host's input and reads back exactly the output they produced.
 * `Screen` turns one `show` output into `Thing` records with place, colour and HP, plus the colour
 * zones, and the assertions and `Live.Move` work on those. `ChapterPlayRuleTests` instead edits
 * the saves, boots in-process, starts chapter 1 through the menu button, then steps engine time
 * with `EngineHost`.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PririTo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs of a normal chapter with the Normal plane, played through the host.</summary>
public class ChapterTests
{
    /// <summary>A save at this chapter and fire levels, signed in today.</summary>
    static string Saved(int chapter, int lv = 1) =>
        HostRun.Saved(p => (p.currentChapterId, p.bulletAtkLv, p.bulletPerSecLv) = (chapter, lv, lv), HostRun.SignedInToday);

    /// <summary>
    /// Reads the record back from the save folder, so it counts only videos the host has already
    /// saved.
    /// </summary>
    static int Videos(string dir) => HostRun.Record(dir).rewardVideoWatchedNum;

    /// <summary>
    /// Each `Prepend` goes in front, so the host gets "wait 1", "click NormalModeBtn", "wait 1.5"
    /// and then the given commands; the tests index the result once per `show` they asked for.
    /// </summary>
    static string[] Shows(int chapter, params string[] commands) =>
        HostRun.Shows(HostRun.Run(Saved(chapter), commands.Prepend("wait 1.5").Prepend("click NormalModeBtn").Prepend("wait 1").ToArray()));

    [Fact]
    public void HoldStartsTheFlightDragMovesInsideTheScreenIdleSlowsTime()
    {
        // The sequence is: a tap shorter than 0.1 s, a real hold of 0.2 s, 2 s with no touch, then
        // a drag far past the bottom-right corner; each `show` gives one screen to check.
        var s = Shows(1, "show", "press TouchStartBtn", "wait 0.05", "release TouchStartBtn", "wait 0.5", "show",
            "press TouchStartBtn", "wait 0.2", "show", "wait 2", "show", "drag 1000 -1000 0.5", "show");
        Assert.Contains("NoticeTxt: Hold to start", s[0]);
        // The trailing "\n" pins the whole coordinate, so that for example "0,-400" cannot pass as
        // "0,-40".
        Assert.Contains("plane_normal(Clone) 0,-40\n", s[0]);
        Assert.Contains("NoticeTxt: Hold to start", s[1]);   // let go before 0.1 s: not started
        Assert.DoesNotContain("enemy_", s[1]);
        Assert.DoesNotContain("TouchStartBtn", s[2]);
        Assert.Contains("[time] scale 0.05\n", s[3]);   // not touching: 0.02 less a frame down to 0.05
        // The plane starts at 0,-40, and a drag of 1000,-1000 would take it far off screen; it
        // stops at the corner 360,-640, so movement is held inside the screen.
        Assert.Contains("plane_normal(Clone) 360,-640\n", s[4]);
        Assert.DoesNotContain("[time]", s[4]);   // dragging: full speed
    }

    [Fact]
    public void PlaneShootsOnlyEnemiesOfItsColourInRange()
    {
        // `using` disposes the host at the end, and disposing sends it "quit".
        using var game = new Live(Saved(1));
        var s = game.Begin();
        // "drag 0 0 0.2" holds still while 0.2 s of play passes; this repeats until the first
        // enemy appears.
        while (!(s = game.Look()).Enemies.Any())
            game.Do("drag 0 0 0.2");
        // Takes the first enemy's colour at its zone; holds still till the light wave (hits all colours) or a hit.
        var colour = s.Enemies.First().Colour;
        game.Do(Live.DragTo(s, s.Zones[colour]));
        int hit = 0;
        while (!(s = game.Look()).Has("normalPlaneSkill") && s.Plane != null && !s.Has("GameRebornPanel"))
        {
            // Enemies of other colours must keep their starting HP, which this test takes as 1 for
            // `enemy_small` and 8 for the others at chapter 1.
            Assert.All(s.Enemies.Where(e => e.Colour != colour), e => Assert.Equal(e.Name == "enemy_small" ? 1 : 8, e.Hp));
            // Bullets are read from their skin path, so every bullet on screen must carry the
            // plane's colour.
            var bullets = Regex.Matches(s.Text, @"bullet1/Skins/(\w+)").Select(m => m.Groups[1].Value).ToList();
            Assert.All(bullets, b => Assert.Equal(colour, b));
            // Checked only before the first hit, because bullets fired earlier may still be in
            // flight after a target moves away.
            if (hit == 0 && !s.Enemies.Any(e => e.Colour == colour && Vector2.Distance(e.At, s.Plane.At) < 600))
                Assert.Empty(bullets);   // none of its colour in range (500 + radius)
            // A running count of target-colour normal enemies seen damaged, plus frames that show
            // a death; only `hit > 0` is checked, so counting the same enemy twice does no harm.
            hit += s.Enemies.Count(e => e.Colour == colour && e.Hp < 8 && e.Name == "enemy_normal") + (s.Has("enemyDead") ? 1 : 0);
            game.Do("drag 0 0 0.2");
        }
        Assert.True(hit > 0);
    }

    [Fact]
    public void FlyingIntoAZoneTakesItsColour()
    {
        // Traced from the start at 0,-40, the plane visits 150,-320, then -150,-320, then 0,-20,
        // and `show` records each stop.
        var s = Shows(3, "press TouchStartBtn", "wait 0.2", "drag 150 -280 0.3", "show", "drag -300 0 0.3", "show", "drag 150 300 0.3", "show")
            .Select(t => new Screen(t)).ToList();
        Assert.Equal(2, s[0].Zones.Count);
        foreach (var z in s[0].Zones)
            Assert.Equal(z.Key, s.First(x => Vector2.Distance(x.Plane.At, z.Value) < 20).Plane.Colour);
        Assert.Equal(s[1].Plane.Colour, s[2].Plane.Colour);   // out of the zone it keeps the colour
    }

    [Fact]
    public void FiringChargesTheSkillBarAndTheLightWaveCrossesTheScreen()
    {
        using var game = new Live(Saved(1));
        // `Begin` returns the first look after the hold starts the flight, when nothing has fired
        // yet.
        Assert.Equal(0, game.Begin().Fill("Bar1"));
        var fills = new List<float>();
        // One fill value is recorded for each look of about 0.2 s, until the light wave object
        // shows.
        game.PlayUntil(x => { fills.Add(x.Fill("Bar1")); return x.Has("normalPlaneSkill"); });
        // Each burst adds 1/15; at 15 the bar empties and the wave goes 0.5 s later.
        int top = fills.IndexOf(fills.Max());
        // Up to the highest value the fills never drop, because a list equal to its sorted self is
        // non-decreasing.
        Assert.Equal(fills.Take(top + 1).OrderBy(f => f), fills.Take(top + 1));
        // Each fill must be a whole number of fifteenths within 0.1 of a step; for example 0.4 ×
        // 15 = 6 passes.
        Assert.All(fills, f => Assert.True(Math.Abs(f * 15 - Math.Round(f * 15)) < 0.1, f.ToString()));
        Assert.All(fills.Skip(top + 1), f => Assert.Equal(0, f));
        var wave = new List<Vector2>();   // the next look is of the frame the wave was first seen in
        // Records the wave's place on each look and stops on the first look without it; meanwhile
        // the bar must stay empty.
        game.PlayUntil(x => { if (x.Thing("normalPlaneSkill") is Thing w) wave.Add(w.At); else return true; Assert.Equal(0, x.Fill("Bar1")); return false; });
        Assert.Contains("bugL", game.Log.ToString());
        // Each look plays about 0.2 s, which is 180 units at 900/s; requiring 150 per look leaves
        // slack for frame timing.
        Assert.True(wave.Count >= 2 && Vector2.Distance(wave[0], wave[^1]) > 150 * (wave.Count - 1));   // 900/s
        game.PlayUntil(x => x.Fill("Bar1") > 0);   // charging again
    }

    [Fact]
    public void EnemiesComeFromOffScreenTakeHitsDieAndElitesSplit()
    {
        // Chapter 15 with both fire levels at 20, so enemies are tougher but fall fast enough to
        // see hits, deaths and splits.
        using var game = new Live(Saved(15, 20));
        game.Begin();
        List<Thing> seen = null;
        var deaths = new List<Thing>();
        bool split = false, hurt = false;
        game.PlayUntil(x =>
        {
            // A new enemy (none like it near last step) comes from beyond an edge (small ones may be an elite's).
            foreach (var e in x.Enemies.Where(e => seen != null && e.Name != "enemy_small" && !seen.Any(o => o.Name == e.Name && Vector2.Distance(o.At, e.At) < 80)))
                Assert.True(Math.Abs(e.At.x) > 300 || Math.Abs(e.At.y) > 580, e.Name + e.At);
            hurt |= x.Enemies.Any(e => e.Name == "enemy_normal" && e.Hp > 0 && e.Hp < 108);
            // An elite nearly dead and gone leaves small ones of its colour where it was.
            deaths.AddRange(seen?.Where(o => o.Name == "enemy_elite" && o.Hp < 50 && !x.Enemies.Any(e => e.Name == o.Name && Vector2.Distance(o.At, e.At) < 80)) ?? new Thing[0]);
            split |= x.Enemies.Any(e => e.Name == "enemy_small" && deaths.Any(d => d.Colour == e.Colour && Vector2.Distance(e.At, d.At) < 150));
            // Setting `seen` to null after a revive means the next look checks neither new
            // arrivals nor deaths, so the gap cannot be read as spawns.
            seen = x.Has("GameRebornPanel") ? null : x.Enemies.ToList();
            return split && hurt;
        });
        Assert.Contains("enemyDead", game.Log.ToString());
    }

    [Fact]
    public void ChestsDriftTowardThePlaneAndGiveTheirBuffWithATimer()
    {
        using var game = new Live(Saved(1));
        game.Begin();
        // Plays on, dodging, until a chest shows; the chest's place at that moment is the start of
        // the drift measurement.
        var s = game.PlayUntil(x => x.Chest != null);
        var chest = s.Chest;
        // It drifts 100 a second toward where the plane was; the player flies onto it.
        game.Do("drag 0 0 0.2");
        // The same chest is looked up by name after 0.2 s of holding still: at 100 a second it
        // should have moved about 20.
        var next = game.Look().Things.First(t => t.Name == chest.Name);
        Assert.InRange(Vector2.Distance(next.At, chest.At), 10, 30);
        game.Do(Live.DragTo(s, next.At, 0.3f));
        s = game.Look();
        // Builds the HUD name from the chest's name: "allColorChest" becomes "A" plus "llColor",
        // which gives "skillUIAllColor(Clone)/Mask".
        var ui = "skillUI" + char.ToUpper(chest.Name[0]) + chest.Name[1..^5] + "(Clone)/Mask";
        Assert.Null(s.Chest);
        // Just after pickup the timer mask is nearly full; `s.Text` is the failure message.
        Assert.True(s.Fill(ui) > 0.9f, s.Text);
        if (chest.Name == "allColorChest")
            Assert.Equal("All", s.Plane.Colour);
        game.PlayUntil(x => x.Fill(ui) < 0.8f);   // the HUD timer runs down, then goes
        game.PlayUntil(x => !x.Has(ui));
    }

    [Fact]
    public void KillsFlyCoinsToTheCounterAndFillTheProgressBar()
    {
        using var game = new Live(Saved(1));
        var s = game.Begin();
        // A save at chapter 1 shows 2 on the HUD, and the same offset appears again in the win
        // test below.
        Assert.Contains("CurChapterIdTxt: 2\n", s.Text);
        Assert.Contains("CoinTxt: 0\n", s.Text);
        var seen = new List<(int coin, int progress)>();
        game.PlayUntil(x =>
        {
            // Coin and progress are read as whole numbers from the HUD on each look; play stops at
            // 50 progress or when a revive is offered.
            seen.Add((int.Parse(x["CoinTxt"]), int.Parse(x["ProgressText"])));
            return seen[^1].progress >= 50 || x.Has("GameRebornPanel");
        });
        Assert.Matches(@"EffectLayer/colorSprite/(Red|Yellow|Blue)\n", game.Log.ToString());   // coins flying from kills
        // Comparing each list with its sorted copy shows that neither coin nor progress ever went
        // down during play.
        Assert.Equal(seen.OrderBy(c => c.coin), seen);
        Assert.Equal(seen.OrderBy(c => c.progress), seen);
        Assert.True(seen[^1].coin > 0 && seen[^1].progress > 0);
        Assert.Contains("coin_1", game.Log.ToString());
    }

    /// <summary>
    /// Holds still with no dodging, so a hit comes in the end; it returns the first screen where
    /// the plane is gone or a revive is offered.
    /// </summary>
    static Screen HoldUntilHit(Live game)
    {
        Screen s;
        while ((s = game.Look()).Plane != null && !s.Has("GameRebornPanel"))
            game.Do("drag 0 0 0.2");
        return s;
    }

    [Fact]
    public void AHitOffersOneVideoReviveThenAHitIsDeath()
    {
        var dir = Saved(1);
        using var game = new Live(dir);
        game.Begin();
        var s = HoldUntilHit(game);
        // A hit first offers a revive with a 5 s countdown, and time drops to 0.05 behind the
        // panel.
        foreach (var line in new[] { "TitleLb: Revive\n", "VideoRebornLb: 5\n", "[time] scale 0.05\n" })
            Assert.Contains(line, s.Text);
        Assert.DoesNotContain("RetryBtn", s.Text);
        Assert.NotNull(s.Chest);   // a random chest to help after a revive
        // After 1.6 s the Retry button is added to the panel.
        Assert.Contains("[button] Root/RetryBtn\n", game.Do("wait 1.6", "show"));
        // Watching the video and waiting 4 s closes the panel, brings the plane back and records
        // one video in the save.
        s = new Screen(game.Do("click VideoBtn", "wait 4", "show"));
        Assert.False(s.Has("GameRebornPanel"));
        Assert.NotNull(s.Plane);
        Assert.Equal(1, Videos(dir));
        Assert.DoesNotContain("GameRebornPanel", HoldUntilHit(game).Text);   // revived once: the next hit is death
        Assert.Contains("TitleTxt: Level Failed", game.Do("wait 1.5", "show"));
    }

    [Fact]
    public void WinPaysTheChapterCoinsAndOpensTheNextChapterGivingUpOrTimeOutLoses()
    {
        // One save folder and one host carry the whole run, so coins and chapter ids add up across
        // rounds.
        var dir = Saved(1);
        using var game = new Live(dir);
        int paid = 0, videos = 0;
        for (int chapter = 1; chapter <= 2; chapter++)
        {
            game.Begin();
            var s = game.PlayUntil(x => x.Has("[panel] ChapterEndPanel"));
            Assert.Contains("WinImg\n  [text] MiddleRoot/MiddleRoot/MiddleRoot/TitleTxt: Level Complete!", s.Text);
            // The save moves to the next chapter as soon as the win panel is up, before any reward
            // is collected.
            Assert.Equal(chapter + 1, HostRun.Player(dir).currentChapterId);   // saved on the win
            // Base coin 5 * 1.135^id + 5..20 + id, all of it at 100 %.
            int coin = int.Parse(s["RewardNumTxt"]), times = int.Parse(s["MutiTxt"][1..]), low = (int)Math.Round(5 * Math.Pow(1.135, chapter)) + chapter;
            Assert.InRange(coin, low + 5, low + 20);
            Assert.Contains(times, new[] { 3, 5, 10, 100 });
            // The video button shows the base reward times the rolled multiplier.
            Assert.Equal((coin * times).ToString(), s["WatchVideoBtn/CoinTxt"]);
            Assert.Contains($"NextChapterIdTxt: {chapter + 3}\n", game.Do("wait 0.6", "show"));   // the pass animation relabels
            // Taken each round, so after the loop it holds the count from before chapter 2's
            // video, and exactly one video must follow.
            videos = Videos(dir);
            // The first chapter is collected, the second multiplied by a video.
            // A second tap on Collect is refused: it pays once.
            var flown = chapter == 1 ? game.Do("click PassBtn", "wait 0.2", "click PassBtn", "wait 0.3", "show") : game.Do("click WatchVideoBtn", "wait 1.5", "show");
            Assert.Contains("[image] ui_coin", flown);
            // The expected total: the base reward for chapter 1, the multiplied reward for chapter
            // 2.
            paid += chapter == 1 ? coin : coin * times;
            // After 3 s the menu is back and shows the chapter now open.
            Assert.Contains($"CurChapterIdTxt: {chapter + 2}\n", game.Do("wait 3", "show"));
            Assert.Equal(paid, HostRun.Player(dir).coin);
        }
        Assert.Equal(videos + 1, Videos(dir));
        Assert.Contains("[Adjust] DoubleChapterRewardVideo", game.Log.ToString());
        // Giving up or letting the revive offer run out loses: the chapter stays; the 3rd collect brings an interstitial.
        for (int i = 2; i <= 3; i++)
        {
            game.Begin();
            HoldUntilHit(game);
            var s = new Screen(game.Do("wait 1.6", i == 2 ? "click RetryBtn" : "wait 4", "wait 1.5", "show"));
            Assert.Contains("FailImg\n  [text] MiddleRoot/MiddleRoot/MiddleRoot/TitleTxt: Level Failed", s.Text);
            // A loss still pays its own reward, which is added to the expected total.
            paid += int.Parse(s["RewardNumTxt"]);
            // This is the third tap on Collect in this run (chapter 1, then rounds 2 and 3), so
            // only round 3 shows the interstitial.
            Assert.Equal(i == 3, game.Do("click PassBtn", "wait 3").Contains("show full-screen video"));
            // The chapter stays at 3 after a loss, and the saved coins match the running total.
            Assert.Equal((3, paid), (HostRun.Player(dir).currentChapterId, (int)HostRun.Player(dir).coin));
        }
    }
}

/// <summary>ChapterModel's spawn pace, on-screen cap, chest and colour gaps by chapter band.</summary>
public class ChapterSpawnRuleTests : GameSave
{
    /// <summary>
    /// The columns are: chapter id, enemy spawn cooldown, on-screen cap, chest gap in seconds,
    /// colour-change gap in seconds.
    /// </summary>
    [Theory]
    [InlineData(0, 0.4f, 10, 15f, 4f)]
    [InlineData(1, 0.4f, 10, 14.93f, 4f)]
    [InlineData(10, 0.3f, 15, 14.3f, 3.75f)]
    [InlineData(29, 0.2f, 24, 12.97f, 1.375f)]
    [InlineData(30, 0.1f, 25, 12.9f, 1.25f)]
    [InlineData(70, 0.1f, 40, 10.1f, 0f)]
    [InlineData(250, 0.1f, 40, -2.5f, 0f)]   // a chest on every enemy
    public void SpawnPaceCapAndGapsByChapter(int id, float cd, int cap, float chestSec, float colourSec)
    {
        var m = new ChapterModel(id);
        Assert.Equal((cd, cap, colourSec), (m.GetEnemyCD(), m.GetMaxEnemiesInScreen(), m.GetChangeColorGapSec()));
        // The chest gap is compared to 3 decimals because it is a computed float.
        Assert.Equal(chestSec, m.GetChestAppearSec(), 3);
    }
}

/// <summary>Rules of play on chapter 1 booted in this process; the plane idles unless flown.</summary>
[Collection("game")]
public class ChapterPlayRuleTests : InProcessGame
{
    /// <summary>
    /// The running chapter and its plane, set by `Boot`.
    /// </summary>
    ChapterCom chapter;
    PlaneCom plane;
    /// <summary>
    /// Plane events in the order they were heard, so tests can check both which events came and
    /// their order.
    /// </summary>
    readonly List<Events> heard = new List<Events>();

    /// <summary>
    /// The saves are edited before `BootFor`, so the game loads chapter 1 already signed in; the
    /// mode button is invoked directly, then 1.5 s of engine time lets the chapter start.
    /// </summary>
    void Boot(bool fill = true)
    {
        Edit<PlayerInfo>(p => p.currentChapterId = 1);
        Edit<PlayerRecordInfo>(HostRun.SignedInToday);
        BootFor(2, fill);
        Mgr.uiMgr.Get<SlideToStartPanel>().m_panel.NormalModeBtn.onClick.Invoke();
        EngineHost.Run(1.5f);
        chapter = Mgr.uiMgr.Get<GamePanel>().chapterCom;
        plane = chapter.planeCom;
        // The listeners are added after boot, so only events raised in the test itself are
        // recorded.
        foreach (var e in new[] { Events.OnPlaneNearDead, Events.OnPlaneDead })
            EvtDispatcher.AddListener(e, a => heard.Add(e));
    }

    /// <summary>
    /// The first of red, yellow and blue that differs from the plane's current colour.
    /// </summary>
    eColor NotThePlanes() => new[] { eColor.Red, eColor.Yellow, eColor.Blue }.First(c => c != plane.GetColor());

    [Fact]
    public void BuffsAndChestsRunOnTheirClocksThenUndo()
    {
        Boot();
        var colour = plane.GetColor();
        chapter.CreateChest<SlowDownChestCom>(new Vector3(300, 500, 0));
        var chest = chapter.chestList[0];
        plane.BuffAllColor(10);
        plane.SetColor(NotThePlanes());   // ignored while all-colour
        plane.BuffAllColor(10);   // again: replaces, still gives back the real colour
        plane.BuffFireUp(10);
        Assert.Equal(eColor.All, plane.GetColor());
        EngineHost.Run(2);
        Assert.Equal(100, plane.mainWeapon.GetBulletPlus());   // +1 a frame up to 100
        plane.BuffBulletTime(7);
        Assert.Equal(0.2f, AppStatic.enemySpeedPlus);
        TimeScaleStatic.inst.SetGameTimeScale(0.5f);   // slow-down counts app time, the rest game time
        EngineHost.Run(4.4f);   // game 4.2: the chest blinks on its way to the plane
        Assert.True(chest.GetComponentsInChildren<Image>().All(i => i.color.a < 1));
        Assert.InRange(chest.transform.localPosition.y, 110, 160);   // 420 of its way from (300, 500) to (0, -40)
        EngineHost.Run(3);   // app 9.4, game 5.7
        Assert.Equal(1f, AppStatic.enemySpeedPlus);
        Assert.Equal(eColor.All, plane.GetColor());
        TimeScaleStatic.inst.SetGameTimeScale(1);
        EngineHost.Run(2.6f);   // game 8.3: the chest is gone
        // The engine's equality treats a destroyed object as null, while the C# reference can
        // still read its `beDestroyed` field.
        Assert.True(chest == null && chest.beDestroyed);
        Assert.Equal(eColor.All, plane.GetColor());
        EngineHost.Run(2);
        // Once every buff has run out, the plane has its real colour back and no extra bullets.
        Assert.Equal((colour, 0f), (plane.GetColor(), plane.mainWeapon.GetBulletPlus()));
    }

    [Fact]
    public void RetinueDronesFlyOnOnceTheirTargetIsShotDown()
    {
        // Plane 8 is set as current and the only one unlocked, so the boot flies it.
        Edit<PlayerInfo>(p => (p.currentPlaneId, p.unlockedPlanes) = (8, new List<int> { 8 }));
        Boot();
        var enemy = chapter.AddEnemy(1, new Vector3(0, 300, 0), true, false, eColor.Red, 5, 5);
        plane.targetList.Add(enemy);
        // Sixty skill-second events fill the skill so the drones launch; the enemy was added to
        // the plane's targets by hand.
        for (int i = 0; i < 60; i++)
            EvtDispatcher.Trigger(Events.OnAddSkillSec);
        EngineHost.Run(1.5f);   // the drones come out 0.5 s later and shoot it down
        Assert.True(enemy == null);
        Assert.DoesNotContain("[Error]", log.ToString());
    }

    [Fact]
    public void WheelSparksStayAtTheContact()
    {
        // Plane 2 is set as current and the only one unlocked; 28 skill-second events trigger its
        // wheels.
        Edit<PlayerInfo>(p => (p.currentPlaneId, p.unlockedPlanes) = (2, new List<int> { 2 }));
        Boot();
        plane.transform.localPosition = new Vector3(200, -400, 0);
        for (int i = 0; i < 28; i++)
            EvtDispatcher.Trigger(Events.OnAddSkillSec);
        EngineHost.Run(0.6f);   // the four wheels fly out 0.5 s later
        TimeScaleStatic.inst.SetEnemyTimeScale(0);   // the clocks stand still, physics goes on
        TimeScaleStatic.inst.SetGameTimeScale(0);
        Time.timeScale = 1;
        var wheel = UnityEngine.Object.FindObjectsOfType<WheelColliderCom>()[0].transform;
        // The wheel's world place is turned into the object layer's local space, and the enemy is
        // set 30 units to its right so the two touch.
        var enemy = chapter.AddEnemy(1, GamePanel.GetObjectLayerTransform().InverseTransformPoint(wheel.position) + new Vector3(30, 0, 0), true, false, eColor.Red, 1000, 1000);
        enemy.SetIsOutOfScreen(false);   // as the chapter marks it each frame while it runs
        EngineHost.Run(0.1f);
        var spark = GameObject.Find("bulletMuzzleEff").transform;
        // The spark sits at the contact, on the wheel's side toward the enemy.
        Assert.True(Vector3.Distance(spark.position, enemy.transform.position) < Vector3.Distance(wheel.position, enemy.transform.position));
    }

    [Fact]
    public void BlastsTakeTheirColour()
    {
        Boot();
        EvtDispatcher.Trigger(Events.OnCreateBlast, Vector3.zero, eColor.Red, 3);   // as a dying boss ball does
        var parts = GameObject.Find("blastEff4").GetComponentsInChildren<ParticleSystem>();
        Assert.NotEmpty(parts);
        // Every particle system under the blast must start with the colour mapped to red.
        Assert.All(parts, p => Assert.Equal(GameStatic.GetColor(eColor.Red), p.main.startColor.color));
    }

    [Fact]
    public void AHitWithNoVideoReadyKillsOnceInvincibilityEnds()
    {
        // Boot without `fill`, which this test pairs with no revive video ready; the 1 s
        // invincibility makes the first hit do nothing.
        Boot(fill: false);
        plane.BuffInvincible(1);
        plane.BeHit(null);
        Assert.Empty(heard);
        EngineHost.Run(1.1f);
        // After 1.1 s the shield is gone: the hit goes straight to death with no near-dead event,
        // and the end panel follows.
        plane.BeHit(null);
        Assert.Equal(new[] { Events.OnPlaneDead }, heard);
        EngineHost.Run(1.5f);
        Assert.NotNull(Mgr.uiMgr.Get<ChapterEndPanel>());
    }

    [Fact]
    public void AReviveVideoNotVerifiedIsDeath()
    {
        Boot();
        // The hit raises near-dead and opens the revive panel; an unverified video then closes it
        // and counts as death.
        plane.BeHit(null);
        EngineHost.Run(0.5f);
        Mgr.uiMgr.Get<GameRebornPanel>().m_panel.VideoBtn.onClick.Invoke();
        VideoUnverified();
        EngineHost.Run(1);
        Assert.Null(Mgr.uiMgr.Get<GameRebornPanel>());
        Assert.Equal(new[] { Events.OnPlaneNearDead, Events.OnPlaneDead }, heard);
        EngineHost.Run(1.5f);
        Assert.NotNull(Mgr.uiMgr.Get<ChapterEndPanel>());
    }

    [Fact]
    public void BulletsHurtTheirColourAndBounceOffOthers()
    {
        Boot();
        // Turning the plane's weapon off means only the two bullets made here can touch the enemy.
        plane.SetWeaponEnable(false);   // only the bullets below
        var enemy = chapter.AddEnemy(1, new Vector3(0, 300, 0), true, false, eColor.Red, 5, 5);
        EngineHost.Run(0.2f);   // on screen and past its 0.1 s spawn shield
        foreach (var (c, hp, bounced) in new[] { (eColor.Blue, 5f, true), (eColor.Red, 3f, false) })
        {
            // Each bullet starts 60 below the enemy and flies up with 2 damage; blue should bounce
            // off the red enemy and red should hit, so HP goes 5 → 5 → 3.
            chapter.CreateBullet(enemy.transform.position - new Vector3(0, 60, 0), Vector3.up, c, 2, "bullet1");
            var bullet = chapter.bullets[^1];
            EngineHost.Run(0.05f);
            Assert.Equal(hp, enemy.GetHP());
            Assert.Equal(bounced, bullet.gameObject.activeSelf);
            if (bounced)
                Assert.True(bullet.direction.y < -0.9f);   // straight back from the enemy's centre
        }
    }

    [Fact]
    public void EscapeesComeBackWithTheirHpAndTheCapGrowsWithProgress()
    {
        Boot();
        Assert.Equal(6, chapter.GetCanCreateEnemyInScreenNum());   // 30 % of the cap (10) at most yet, never under 6
        chapter.destroyedHP = 0.31f * chapter.maxEnemyHP;
        Assert.Equal(10, chapter.GetCanCreateEnemyInScreenNum());
        chapter.destroyedHP = 0;
        ((GameInfoPanel)chapter.pnl).OnPress();
        EngineHost.SetMouse(new Vector2(360, 640), true);
        var other = NotThePlanes();
        var runner = chapter.AddEnemy(1, new Vector3(0, 300, 0), true, false, other, 5, 7);
        EngineHost.Run(0.2f);
        // Moving the runner far above the screen removes it on the next frame without adding to
        // the destroyed HP.
        runner.transform.localPosition = new Vector3(0, 2000, 0);
        EngineHost.Step();
        Assert.True(runner == null && chapter.destroyedHP == 0);   // gone uncounted
        EnemyCom back = null;
        // Waits up to 120 frames for an enemy with the runner's HP of 5 out of 7, which must
        // return off screen in the same colour.
        for (int i = 0; i < 120 && back == null; i++, EngineHost.Step())
            back = chapter.enemies.FirstOrDefault(e => e.GetHP() == 5 && e.GetMaxHP() == 7);
        Assert.True(back != null && back.GetColor() == other && GamePanel.IsOutOfScreen(back.transform.localPosition));
    }

    [Fact]
    public void CoinCounterCountsDownToALowerTarget()
    {
        Boot();
        var pnl = (GameInfoPanel)chapter.pnl;
        // The counter first climbs toward 40, then must count down and settle on the lower target
        // of 10.
        pnl.SetCoin(40);
        EngineHost.Run(1);
        pnl.SetCoin(10);
        EngineHost.Run(1);
        Assert.Equal("10", pnl.m_panel.CoinTxt.text);
    }

    [Fact]
    public void ASecondRollSpinsAgainAndWaitsForItsOwnSelect()
    {
        // The root stays inactive while the row prefab and its TextNum child are built, and is
        // activated only once they are in place.
        var root = new GameObject("Roll");
        root.SetActive(false);
        var roll = root.AddComponent<RollNumCom>();
        roll.prefab = new GameObject("Row");
        roll.prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 50);
        new GameObject("TextNum").AddComponent<Text>().transform.SetParent(roll.prefab.transform);
        roll.prefab.transform.SetParent(root.transform);
        root.SetActive(true);
        var picked = new List<string>();
        foreach (var pick in new[] { "x3", "x5" })
        {
            roll.SetRandOptions(new Dictionary<string, float> { ["x3"] = 60, ["x5"] = 40 });
            EngineHost.Run(3);
            // Before `Select`, the roll spins at full speed and picks nothing new: 0 picks in
            // round one, 1 in round two.
            Assert.Equal((pick == "x5" ? 1 : 0, RollNumCom.MAX_ROLL_SPEED), (picked.Count, roll.currentSpeed));   // full speed till Select
            roll.Select(picked.Add, pick);
            EngineHost.Run(3);
        }
        Assert.Equal(new[] { "x3", "x5" }, picked);
    }

    [Fact]
    public void EveryCoinOfAKillReachesTheCounter()
    {
        Boot();
        plane.BuffInvincible(-1);
        ((GameInfoPanel)chapter.pnl).OnPress();
        EngineHost.SetMouse(new Vector2(360, 640), true);
        plane.SetWeaponEnable(false);   // only the kills below pay
        // Setting destroyed HP to the full chapter HP reads how much HP one coin is worth; it is
        // then reset to 0.
        chapter.destroyedHP = chapter.maxEnemyHP;
        float hpPerCoin = chapter.maxEnemyHP / chapter.GetChapterCoin();
        chapter.destroyedHP = 0;
        // 12 coins fly as 6 sprites of 2; 11 as 5 sprites, the last one carrying the odd coin.
        foreach (var coins in new[] { 12, 11 })
            EvtDispatcher.Trigger(Events.OnEnemyDead, chapter.AddEnemy(1, new Vector3(0, 300, 0), true, false, eColor.Red, 1, coins * hpPerCoin), true);
        Assert.Equal(23, chapter.GetChapterCoin());
        EngineHost.Run(3);
        // After 3 s every flying coin has landed and the counter reads the full 23.
        Assert.Equal("23", ((GameInfoPanel)chapter.pnl).m_panel.CoinTxt.text);
    }

    [Fact]
    public void ThePlaneFiresItsBulletsPerSecond()
    {
        Boot();
        plane.BuffInvincible(-1);
        ((GameInfoPanel)chapter.pnl).OnPress();
        EngineHost.SetMouse(new Vector2(360, 640), true);
        // A target of the plane's colour with 10000 HP stays alive and in range, so firing never
        // stops during the count.
        chapter.AddEnemy(1, new Vector3(0, 200, 0), true, false, plane.GetColor(), 10000, 10000);
        EngineHost.Run(0.5f);
        int shots = 0;
        EvtDispatcher.AddListener(Events.OnCreateBullet, a => shots++);
        EngineHost.Run(2);
        Assert.InRange(shots, 28, 32);   // level 1: 14 + 1 a second
    }
}

/// <summary>The host played live: each output is read before the next command, as a player watches.</summary>
sealed class Live : IDisposable
{
    /// <summary>
    /// The host child process; its input and output are both redirected.
    /// </summary>
    readonly Process host;
    /// <summary>
    /// Every output line read so far; tests search it, and a timeout prints its tail.
    /// </summary>
    public readonly StringBuilder Log = new StringBuilder();
    /// <summary>
    /// The screen from the previous move, which `Move` uses to estimate how enemies are moving.
    /// </summary>
    Screen last;
    /// <summary>
    /// The resting point the careful player prefers when nothing threatens.
    /// </summary>
    static readonly Vector2 Home = new Vector2(0, -100);

    public Live(string saveDir)
    {
        // Runs Host.dll under dotnet from the test output folder, pointed at the given save
        // folder.
        host = Process.Start(new ProcessStartInfo("dotnet", $"Host.dll --save \"{saveDir}\"")
            { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = AppContext.BaseDirectory });
    }

    /// <summary>
    /// A trailing "wait 0" marks the end of the batch; reading stops at its echo "&gt; wait 0", so
    /// each call returns exactly its own output and leaves nothing for the next call.
    /// </summary>
    public string Do(params string[] commands)
    {
        foreach (var c in commands.Append("wait 0"))
            host.StandardInput.WriteLine(c);
        var text = new StringBuilder();
        for (string line; (line = host.StandardOutput.ReadLine()) != null && line != "> wait 0";)
            text.Append(line).Append('\n');
        Log.Append(text);
        return text.ToString();
    }

    public Screen Look() => new Screen(Do("show"));

    /// <summary>From the menu, holding to start.</summary>
    public Screen Begin()
    {
        Do("wait 1", "click NormalModeBtn", "wait 1.5", "press TouchStartBtn", "wait 0.2");
        return Look();
    }

    /// <summary>
    /// An offset relative to the plane, rounded to whole units and written invariantly; for example
    /// a plane at 0,-40 sent to 150,-320 gives "drag 150 -280 0.2".
    /// </summary>
    public static string DragTo(Screen s, Vector2 to, float sec = 0.2f) =>
        FormattableString.Invariant($"drag {to.x - s.Plane.At.x:0} {to.y - s.Plane.At.y:0} {sec}");

    /// <summary>Plays 0.2 s moves until done holds, reviving by video when offered.</summary>
    public Screen PlayUntil(Func<Screen, bool> done)
    {
        // 900 rounds of about 0.2 s each allow about three minutes of play before timing out.
        for (int i = 0; i < 900; i++)
        {
            var s = Look();
            if (done(s))
                return s;
            // If the chapter ends before `done` holds, the test fails and prints the screen.
            Assert.False(s.Has("[panel] ChapterEndPanel"), "chapter ended:\n" + s.Text);
            // A revive offer is taken by video; with no plane the player holds still; otherwise
            // `Move` picks the drag.
            Do(s.Has("[panel] GameRebornPanel") ? new[] { "click VideoBtn", "wait 4" } : new[] { s.Plane == null ? "drag 0 0 0.2" : Move(s) });
            // Saved so the next `Move` can pair each enemy with where it stood one step earlier.
            last = s;
        }
        throw new TimeoutException(Log.ToString()[^3000..]);
    }

    /// <summary>A careful player: of staying, going home, a zone or a hop, takes the place no enemy's course crosses soon
    /// (there or on the way) and with fewest enemies near of another colour.</summary>
    string Move(Screen s)
    {
        // The plane's current place, the start of every candidate path.
        var p = s.Plane.At;
        // Each enemy's step: from where the nearest like it stood last step, else a guess toward the plane.
        var enemies = s.Enemies.Select(e => (e, v: (last?.Enemies ?? new Thing[0]).Where(o => o.Name == e.Name && o.Colour == e.Colour && Vector2.Distance(o.At, e.At) < 70)
            .Select(o => e.At - o.At).OrderBy(d => d.magnitude).DefaultIfEmpty((p - e.At) * 0.08f).First())).ToList();
        // The candidates are: stay, Home, each zone centre, and 8 hops of 150 at 45° steps, all
        // clamped to x ±320 and y ±580; the lowest score wins.
        var best = new[] { p, Home }.Concat(s.Zones.Values).Concat(Enumerable.Range(0, 8).Select(a => p + 150 * new Vector2(Mathf.Cos(a * Mathf.PI / 4), Mathf.Sin(a * Mathf.PI / 4)))).Select(q => new Vector2(Mathf.Clamp(q.x, -320, 320), Mathf.Clamp(q.y, -580, 580))).OrderBy(q =>
        {
            // A candidate within 60 of a zone centre takes that zone's colour; anywhere else the
            // plane keeps its colour.
            var colour = s.Zones.Where(z => Vector2.Distance(z.Value, q) < 60).Select(z => z.Key).FirstOrDefault() ?? s.Plane.Colour;
            float danger = 0;
            foreach (var (e, v) in enemies)
            {
                // `k` is the first step, from 1 to 10, at which the enemy comes within 120 of the
                // candidate, or 0 if it never does; a hit at step 3 adds 8.
                int k = Enumerable.Range(1, 10).FirstOrDefault(i => Vector2.Distance(e.At + v * i, q) < 120);
                // Each of four points along the straight path where an enemy's estimated place
                // falls within 120 of the plane adds 10.
                danger += (k > 0 ? 11 - k : 0) + new[] { 0.2f, 0.4f, 0.6f, 0.8f }.Count(t => Vector2.Distance(e.At + v * t, p + (q - p) * t) < 120) * 10;
            }
            // Enemies of a colour other than the one at the candidate, within 450 of it and on
            // screen.
            int others = enemies.Count(x => x.e.Colour != colour && Vector2.Distance(x.e.At, q) < 450 && Mathf.Abs(x.e.At.x) < 360 && Mathf.Abs(x.e.At.y) < 640);
            // Danger outweighs crowding, and crowding outweighs the small pulls toward Home and
            // toward staying close.
            return danger * 100 + others * 10 + Vector2.Distance(q, Home) * 0.01f + Vector2.Distance(q, p) * 0.005f;
        }).First();
        return DragTo(s, best);
    }

    /// <summary>
    /// Asks the host to quit, then after 30 s kills it and its child processes.
    /// </summary>
    public void Dispose()
    {
        host.StandardInput.WriteLine("quit");
        if (!host.WaitForExit(30000))
            host.Kill(true);
        host.Dispose();
    }
}

/// <summary>One `show`: things in play (name less "(Clone)") with place, colour and HP; the colour zones; the text.</summary>
sealed class Screen
{
    /// <summary>
    /// The raw output, for `Has`, the indexer, `Fill` and failure messages.
    /// </summary>
    public readonly string Text;
    public readonly List<Thing> Things = new List<Thing>();
    public readonly Dictionary<string, Vector2> Zones = new Dictionary<string, Vector2>();

    /// <summary>
    /// "[at] path x,y" lines start a new Thing, or record a zone when the path ends in /Zone; the
    /// following "/Skins/name" and "/HP: n" lines with the same path fill in the latest Thing's
    /// colour and HP.
    /// </summary>
    public Screen(string text)
    {
        Text = text;
        Thing t = null;
        foreach (Match m in Regex.Matches(text, @"^  \[(at|image|text)\] (\S+?)(?: (-?\d+),(-?\d+)|/Skins/(\w+)|/HP: (\d+))?$", RegexOptions.Multiline))
        {
            var path = m.Groups[2].Value;
            if (m.Groups[3].Success && path.EndsWith("/Zone"))
                Zones[path.Split('/')[^2]] = new Vector2(int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value));
            else if (m.Groups[3].Success)
                Things.Add(t = new Thing { Name = path.Split('/')[^1].Replace("(Clone)", ""), Path = path, At = new Vector2(int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value)) });
            else if (path == t?.Path && m.Groups[5].Success)
                t.Colour = m.Groups[5].Value;
            else if (path == t?.Path && m.Groups[6].Success)
                t.Hp = int.Parse(m.Groups[6].Value);
        }
    }

    /// <summary>
    /// The first thing whose name starts with "plane_", or null once the plane is gone.
    /// </summary>
    public Thing Plane => Things.FirstOrDefault(t => t.Name.StartsWith("plane_"));
    public Thing Chest => Things.FirstOrDefault(t => t.Name.EndsWith("Chest"));
    public IEnumerable<Thing> Enemies => Things.Where(t => t.Name.StartsWith("enemy_"));
    public Thing Thing(string name) => Things.FirstOrDefault(t => t.Name == name);
    public bool Has(string s) => Text.Contains(s);
    /// <summary>
    /// The rest of the first line with "/end: ", or empty if there is none; `end` is used as a
    /// regex here without escaping.
    /// </summary>
    public string this[string end] => Regex.Match(Text, "/" + end + ": (.*)").Groups[1].Value;
    /// <summary>
    /// The fill of the first path ending in `end`, parsed invariantly, or -1 when it is not shown.
    /// </summary>
    public float Fill(string end) => Regex.Match(Text, "/" + Regex.Escape(end) + @" fill ([\d.]+)") is { Success: true } m ? float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) : -1;
}

sealed class Thing
{
    /// <summary>
    /// `Colour` stays null with no skin line, and `Hp` stays 0 with no HP line.
    /// </summary>
    public string Name, Path, Colour;
    public Vector2 At;
    public int Hp;
}
