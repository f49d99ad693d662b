/*
 * Plays boss, reward, tutorial and endless chapters end to end through HostRun, each on a save
 * written before the start, and reads the numbered "show" dumps the host prints. Play builds the
 * command script: wait for the menu, click a mode button, show, press the start area, then repeat
 * a still two-second drag followed by a show, then any extra commands. Assertions pull values out
 * of dump lines with regexes and finally read the saved player back. ChapterTypeRuleTests instead
 * boots in-process, starts endless mode and drives kills and spawns by triggering OnEnemyDead on
 * the chapter component.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using PririTo;
using UnityEngine;
using Xunit;

/// <summary>Jobs of the boss, reward, tutorial and endless chapters, each played through the host from a save written before the start.</summary>
public class ChapterTypeTests
{
    /// <summary>A save at the chapter given, flying the plane given with that attack level, signed in today.</summary>
    static string Saved(int chapter, int plane = 0, int atkLv = 1, long best = 0) => HostRun.Saved(p =>
    {
        (p.currentChapterId, p.currentPlaneId, p.bulletAtkLv, p.highestScore) = (chapter, plane, atkLv, best);
        // The chosen plane is added to unlockedPlanes as well as made current.
        p.unlockedPlanes.Add(plane);
    }, HostRun.SignedInToday);

    /// <summary>Starts the chapter from the menu, holds the start area, then holds still, showing every 2 s.</summary>
    static string[] Play(string dir, string button, int shows, params string[] after)
    {
        // The fixed prefix yields dumps s[0] (the chapter loaded) and s[1] (just after the press);
        // each repetition adds one more, so Play returns 2 + shows dumps, plus any show commands
        // in after.
        var cmds = new[] { "wait 3", "click " + button, "wait 2", "show", "press TouchStartBtn", "wait 0.3", "show" }
            .Concat(Enumerable.Repeat(new[] { "drag 0 0 2", "show" }, shows).SelectMany(c => c)).Concat(after);
        var output = HostRun.Run(dir, cmds.ToArray());
        // An exception anywhere in the raw output fails the test before the dumps are split.
        Assert.DoesNotContain("Exception", output);
        return HostRun.Shows(output);
    }

    /// <summary>
    /// Each match's first capture group is parsed as an int, so the pattern must capture only
    /// digits (with an optional sign) in group 1.
    /// </summary>
    static int[] Ints(string show, string pattern) =>
        Regex.Matches(show, pattern).Select(m => int.Parse(m.Groups[1].Value)).ToArray();

    /// <summary>
    /// The text is escaped so the brackets and parentheses in object paths match literally.
    /// </summary>
    static int Count(string show, string text) => Regex.Matches(show, Regex.Escape(text)).Count;

    [Fact]
    public void TutorialTeachesColoursThenPaysTheGuidedDoubleReward()
    {
        var dir = HostRun.NewSaveFolder();
        // The dumps come in this order: s[0] tutorial start, s[1] after 25 s untouched, s[2] after
        // dragging down, s[3] two seconds later, s[4] after OK and the two drags, and s[5] after
        // the video.
        var output = HostRun.Run(dir, "wait 3", "click NormalModeBtn", "wait 2", "show", "click OKBtn", "wait 25", "show",
            "drag 0 -130 0.5", "show", "wait 2", "show", "click OKBtn", "drag 0 -50 10", "drag 50 0 10", "show",
            "click WatchVideoBtn(Clone)", "wait 2", "show");
        Assert.DoesNotContain("Exception", output);
        var s = HostRun.Shows(output);
        Assert.Contains("Tutorial1/Text", s[0]);
        Assert.Contains("[button] OtherStuff/OKBtn", s[0]);
        // Scale 0 in the first dump means the first tutorial text stops the game until OK is
        // clicked.
        Assert.Contains("[time] scale 0", s[0]);
        Assert.Contains("plane_normal(Clone)/Skins/Blue", s[0]);
        Assert.Contains("ColorStation/Red/Zone", s[0]);
        Assert.DoesNotContain("ColorStation/Blue/Zone", s[0]);
        Assert.Contains("HandTutorial/Text", s[1]);
        Assert.DoesNotContain("OKBtn", s[1]);
        // Step 1 waits, untouched in slow motion, till a touch hides the hint and the plane is flown into the red zone.
        Assert.Contains("plane_normal(Clone)/Skins/Blue", s[1]);
        Assert.DoesNotContain("Tutorial2", s[1]);
        Assert.DoesNotContain("HandTutorial", s[2]);
        Assert.Contains("plane_normal(Clone)/Skins/Red", s[2]);
        Assert.Contains("Tutorial2/Text", s[3]);
        Assert.Contains("ColorStation/Blue/Zone", s[3]);
        // Step 2 puts exactly ten small enemies on the field.
        Assert.Equal(10, Count(s[3], "[at] MiddleRoot/ObjectsLayer/enemy_small(Clone)"));
        Assert.DoesNotContain("[panel] ColorTutorialPanel", s[4]);
        Assert.Contains("Level Complete!", s[4]);
        Assert.Contains("[panel] GuidePanel", s[4]);
        Assert.Contains("WatchVideoBtn(Clone)/Reward/BGImg/TextShadow/TextNum: X2", s[4]);
        Assert.Contains("GuideTxt: Watch a video to double your reward!", s[4]);
        // The guided video doubles this 30, so the save below holds 60 coins and chapter 1.
        Assert.Contains("PassBtn/RewardNumTxt: 30", s[4]);
        Assert.Contains("[panel] SlideToStartPanel", s[5]);
        Assert.Contains("[Analytics] TutorialFinish", output);
        Assert.Contains("[Analytics] AchievedLevel 0", output);
        // The guided video still counts in rewardVideoWatchedNum, but it logs no
        // DoubleChapterRewardVideo event.
        Assert.DoesNotContain("DoubleChapterRewardVideo", output);
        var p = HostRun.Player(dir);
        Assert.Equal((60L, 1), (p.coin, p.currentChapterId));
        Assert.Equal(1, HostRun.Record(dir).rewardVideoWatchedNum);
    }

    [Fact]
    public void Boss1SpinnerFallsBallByBallToAWin()
    {
        var dir = Saved(9, 9);   // a Normal enemy from its balls hits the plane held still: revived by video
        // After the hit: wait, revive by clicking VideoBtn, wait four seconds, then six more still
        // drags, each followed by a show.
        var after = new[] { "wait 2", "click VideoBtn", "wait 4" }.Concat(Enumerable.Repeat(new[] { "drag 0 0 2", "show" }, 6).SelectMany(c => c));
        // Seven dumps from Play's repeats, six from the revive part, and then the pass click
        // collects the reward.
        var s = Play(dir, "NormalModeBtn", 7, after.Concat(new[] { "click PassBtn", "wait 3" }).ToArray());
        Assert.Contains("[image] MiddleRoot/WarnningContainer", s[1]);
        Assert.Contains("[audio] boss", s[1]);
        Assert.DoesNotContain("boss1", s[1]);
        // The boss's x is read from lines of the form "boss1(Clone) x," in every dump, so the min
        // and max span the whole fight.
        var xs = s.SelectMany(x => Ints(x, @"boss1\(Clone\) (-?\d+),")).ToArray();
        Assert.True(xs.Min() < -150 && xs.Max() > 150, "patrols left and right");
        var progress = s.SelectMany(x => Ints(x, @"ProgressText: (\d+)")).ToArray();
        // Progress, sorted, equals progress as read, so it never drops between dumps; it ends at
        // 100.
        Assert.Equal(progress.OrderBy(v => v), progress);
        Assert.Equal(100, progress.Last());
        foreach (var c in new[] { "Red", "Yellow", "Blue" })
            Assert.Contains(s, x => x.Contains("boss1(Clone)/Colors/" + c + "/Text"));
        Assert.Contains(s, x => x.Contains("[at] MiddleRoot/ObjectsLayer/enemy_normal"));
        Assert.DoesNotContain(s, x => x.Contains("enemy_small"));
        Assert.Contains(s, x => x.Contains("Level Complete!"));
        var won = Array.FindIndex(s, x => x.Contains("Level Complete!"));
        Assert.DoesNotContain("boss1(Clone)", s[won]);
        var reward = Ints(s[won], @"PassBtn/RewardNumTxt: (\d+)")[0];
        var p = HostRun.Player(dir);
        Assert.Equal((10, 50 + (long)reward), (p.currentChapterId, p.coin));   // the forced first upgrade tops coins up to 50
    }

    [Fact]
    public void Boss2BlobShiftsColourAndReleasesBursts()
    {
        // Chapter 19 with attack level 1000, so the blob is damaged fast enough to release its
        // bursts within six dumps.
        var s = Play(Saved(19, 9, 1000), "NormalModeBtn", 6);
        Assert.Contains("[image] MiddleRoot/WarnningContainer", s[1]);
        // Positions are taken from the sixth dump on and must stay in x from -200 to 200 and y
        // from 100 to 500.
        var at = s.Skip(5).SelectMany(x => Regex.Matches(x, @"boss2\(Clone\) (-?\d+),(-?\d+)")).ToArray();
        Assert.NotEmpty(at);
        Assert.All(at, m => Assert.InRange(int.Parse(m.Groups[1].Value), -200, 200));
        Assert.All(at, m => Assert.InRange(int.Parse(m.Groups[2].Value), 100, 500));
        // At least one dump holds six or more normal enemies at once.
        Assert.Contains(s, x => Count(x, "[at] MiddleRoot/ObjectsLayer/enemy_normal(Clone)") >= 6);
        var colours = s.SelectMany(x => Regex.Matches(x, @"enemy_normal\(Clone\)/Skins/(\w+)")).Select(m => m.Value).Distinct();
        Assert.True(colours.Count() >= 2, "bursts in more than one colour");
        Assert.True(s.SelectMany(x => Ints(x, @"ProgressText: (\d+)")).Max() > 0);
    }

    [Fact]
    public void Boss3BallSplitsIntoSixAndSixAgain()
    {
        var dir = Saved(29, 9, 1000);
        // The plane is dragged to the lower left and back to the centre before the first show, so
        // s[0] already comes after some shooting; ten dumps follow.
        var output = HostRun.Run(dir, new[] { "wait 3", "click NormalModeBtn", "wait 2", "press TouchStartBtn", "wait 0.3", "drag -250 -400 1", "drag 0 0 3" }
            .Concat(Enumerable.Repeat(new[] { "drag 0 0 2", "show" }, 10).SelectMany(c => c)).ToArray());
        Assert.DoesNotContain("Exception", output);
        var s = HostRun.Shows(output);
        var balls = s.Select(x => Count(x, "[at] MiddleRoot/ObjectsLayer/boss3StopBall(Clone)")).ToArray();
        Assert.Equal(1, balls[0]);
        Assert.Contains(6, balls);
        Assert.True(balls.Max() > 6);
        // Chapter 29, attack level 1000: normal HP 657, so the first ball has 657 * 24.35 * 0.4 = 6399.
        Assert.InRange(Ints(s[1], @"boss3StopBall\(Clone\)/HP: (\d+)").Single(), 4000, 6398);
        // The first dump with exactly six balls is where the first split is checked.
        var six = s[Array.IndexOf(balls, 6)];
        Assert.All(Ints(six, @"boss3StopBall\(Clone\)/HP: (\d+)"), hp => Assert.InRange(hp, 1, 2240));
        // When six balls are up, progress reads between 10 and 20.
        Assert.InRange(Ints(six, @"ProgressText: (\d+)").Single(), 10, 20);
    }

    [Fact]
    public void RewardChapterPaysKillsUntilTheTwentySecondsAreUp()
    {
        var dir = Saved(14, 0, 1000);
        // Twelve dumps of the timed chapter, then the pass button collects the reward.
        var s = Play(dir, "NormalModeBtn", 12, "click PassBtn", "wait 3");
        Assert.Contains("[image] MiddleRoot/RewardContainer", s[1]);
        // Remaining time is read with two decimals; its descending order equals the order read, so
        // it never rises between dumps.
        var left = s.SelectMany(x => Regex.Matches(x, @"RewardTimeText: (\d+\.\d\d)s")).Select(m => float.Parse(m.Groups[1].Value)).ToArray();
        Assert.Equal(left.OrderByDescending(v => v), left);
        Assert.InRange(left[0], 17f, 19.5f);
        Assert.Contains(s, x => x.Contains("RewardChapter/group1(Clone)/Colors"));
        Assert.Contains(s, x => x.Contains("RewardChapter/group2(Clone)/Colors"));
        var coins = s.SelectMany(x => Ints(x, @"CoinBG/CoinTxt: (\d+)")).ToArray();
        Assert.Equal(coins.OrderBy(v => v), coins);
        Assert.True(coins.Last() > 0);
        // The dump just before the end panel still shows the timer, and that last reading is at
        // most two seconds.
        var end = Array.FindIndex(s, x => x.Contains("[panel] ChapterEndPanel"));
        Assert.Contains("RewardTimeText", s[end - 1]);
        Assert.InRange(left.Last(), 0f, 2f);
        Assert.Contains("Level Complete!", s[end]);
        var reward = Ints(s[end], @"PassBtn/RewardNumTxt: (\d+)")[0];
        Assert.InRange(coins.Last(), reward * 4 / 5, reward);   // each kill's coins reach the counter, but the last second's in flight
        var p = HostRun.Player(dir);
        // Chapter 14 advances to 15 after the pass.
        Assert.Equal((15, (long)reward), (p.currentChapterId, p.coin));
    }

    [Fact]
    public void EndlessBestBeatenOffersCoinsAndSavesTheBest()
    {
        var dir = Saved(10, 0, 1000);
        // Attack level 1000 on chapter 10, with no best yet, so any score beats it.
        var s = Play(dir, "EndlessModeBtn", 8, "click PassBtn", "wait 0.2", "click PassBtn", "wait 3", "show");   // the second tap is refused
        Assert.Contains("HighestScoreText: 0", s[0]);
        Assert.Contains("NoticeTxt: Hold to start", s[0]);
        Assert.Contains("EndlessContainer/WarnningTxt: Endless Mode", s[1]);
        // The score is the highest WeightTxt seen in any dump, which is also the run's final
        // score.
        var score = s.SelectMany(x => Ints(x, @"WeightTxt: (\d+)")).Max();
        Assert.True(score > 0);
        var end = s.First(x => x.Contains("[panel] EndlessChapterEndPanel"));
        Assert.Contains("TitleTxt: New Best Score!", end);
        Assert.Contains("ScoreText/ScoreText: " + score, end);
        var reward = Ints(end, @"RewardNumTxt: (\d+)")[0];
        // The menu after the pass shows the new best.
        Assert.Contains("HighScoreTxt: " + score, s.Last());
        var p = HostRun.Player(dir);
        // The saved best equals that score, and the coins equal the reward offered.
        Assert.Equal(((long)score, (long)reward), (p.highestScore, p.coin));
    }

    [Fact]
    public void EndlessBestNotBeatenShowsScoreOnlyAndPaysNothing()
    {
        // Attack level 2 against a best of 100; the assertions below require the run to end short
        // of it.
        var dir = Saved(10, 0, 2, 100);
        var s = Play(dir, "EndlessModeBtn", 13, "click PassBtn", "wait 2", "show");
        var end = s.First(x => x.Contains("[panel] EndlessChapterEndPanel"));
        // An unbeaten best shows no coin group on the end panel.
        Assert.DoesNotContain("CanGetCoinGroup", end);
        Assert.Contains("HighestScoreText: 100", end);
        // The score number must be followed directly by the line end.
        Assert.Matches(@"Score/ScoreText: \d+\n", end);
        Assert.Contains("[panel] SlideToStartPanel", s.Last());
        var p = HostRun.Player(dir);
        // Best and coins are both left as saved.
        Assert.Equal((100L, 0L), (p.highestScore, p.coin));
    }
}

/// <summary>Rules of the endless chapter on the game booted in-process and started from its menu.</summary>
public class ChapterTypeRuleTests : InProcessGame
{
    /// <summary>
    /// Screen centre in pixels, used as the held mouse position.
    /// </summary>
    static readonly Vector2 centre = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);

    /// <summary>Boots at the chapter given, starts endless mode, holds the start area and keeps the finger down.</summary>
    static EndlessChapterCom Start(int chapter)
    {
        // Chapter 10 and attack level 2 are written before the boot, so the endless chapter starts
        // from them.
        Edit<PlayerInfo>(p => (p.currentChapterId, p.bulletAtkLv) = (chapter, 2));
        BootFor(1.5f);
        Mgr.uiMgr.Get<SlideToStartPanel>().m_panel.EndlessModeBtn.onClick.Invoke();
        EngineHost.Run(2f);
        var chapterCom = UnityEngine.Object.FindObjectOfType<EndlessChapterCom>();
        chapterCom.planeCom.BuffInvincible(-1);
        ((EndlessGameInfoPanel)chapterCom.pnl).OnPress();
        EngineHost.SetMouse(centre, true);
        EngineHost.Run(1.5f);
        return chapterCom;
    }

    /// <summary>How many ids of each type (Small, Normal, Elite, Group1, Group2) the spawn pool holds.</summary>
    static int[] Pool(EndlessChapterCom c)
    {
        // enemyList is private and read by reflection, so renaming the field breaks this test only
        // at run time.
        var ids = (System.Collections.Generic.List<int>)typeof(EndlessChapterCom).GetField("enemyList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);
        var types = new[] { eEnemyType.Small, eEnemyType.Normal, eEnemyType.Elite, eEnemyType.Group1, eEnemyType.Group2 };
        // The result is indexed as Small, Normal, Elite, Group1, Group2, each entry counting the
        // pool ids whose factory type matches.
        return types.Select(t => ids.Count(id => c.enemyFactory.GetEnemyType(id) == t)).ToArray();
    }

    static EnemyCom Kill(EndlessChapterCom c, float maxHp, bool byPlayer = true)
    {
        // Adds one enemy with the given max HP, takes the last of enemies as the one just added,
        // and reports its death; byPlayer false stands for a death the player did not cause.
        c.AddRandomEnemy(new EnemyAttr(1, maxHp, eColor.Red, maxHp, false, false));
        var e = c.enemies.Last();
        EvtDispatcher.Trigger(Events.OnEnemyDead, e, byPlayer);
        return e;
    }

    [Fact]
    public void TutorialHandHintAloneLetsTheGameRun()
    {
        BootFor(1.5f);
        Mgr.uiMgr.Add<ColorTutorialPanel>().ShowHandTutorial();
        // The hand hint alone neither pauses the game nor changes the time scale, unlike the
        // tutorial's first text.
        Assert.Equal((false, 1f), (TimeScaleStatic.IsGamePause(), Time.timeScale));
    }

    [Fact]
    public void EndlessStageRisesEveryTenKillsAndScoresHalfTheHp()
    {
        var c = Start(10);
        long score = c.totalScore;
        // Stage 1 state: ten kills to the next stage, at most five alive, enemy HP 10 and one
        // second between spawns.
        Assert.Equal((1, 10, 5, 10f, 1f), (c.currentStage, c.destroyEnemyNumToNextStage, c.canExistEnemyNum, c.enemyHp, c.intervalTime));
        Assert.Equal(new[] { 10, 80, 10, 0, 0 }, Pool(c));
        Kill(c, 40, false);
        // A death not caused by the player adds neither score nor kill count.
        Assert.Equal((score, 0), (c.totalScore, c.destroyedBallNum));
        // Score is max(1, round-half-even(maxHp / 2)): 1 -> 1, 5 -> 2, 7 -> 4, 10 -> 5.
        foreach (var hp in new[] { 1f, 5f, 7f })
            Kill(c, hp);
        // The three kills score 1 + 2 + 4 = 7.
        Assert.Equal(score + 7, c.totalScore);
        // Six kills at HP 10 bring the count to nine, still stage 1; the tenth raises the stage.
        for (int i = 0; i < 6; i++)
            Kill(c, 10);
        Assert.Equal(1, c.currentStage);
        Kill(c, 10);
        // Seven kills of 5 each add 35 to the earlier 7, giving 42.
        Assert.Equal(score + 42, c.totalScore);
        Assert.Equal((2, 20, 6, 20f), (c.currentStage, c.destroyEnemyNumToNextStage, c.canExistEnemyNum, c.enemyHp));
        // The interval is 2^(-1/9) at stage 2; it reaches 0.5, or 2^-1, at stage 10.
        Assert.Equal(Mathf.Pow(2, -1 / 9f), c.intervalTime, 4);
        // At stage 2 the pool has three fewer Normal ids and one more Elite.
        Assert.Equal(new[] { 10, 77, 11, 0, 0 }, Pool(c));
        c.AddRandomEnemy(new EnemyAttr(1, 20, eColor.Red, 20, false, false));
        Assert.Equal(Mathf.Pow(2, 1 / 8f), c.enemies.Last().speedRateWithChapter, 4);
        while (c.currentStage < 10)
            Kill(c, 10);
        // Ten kills per stage, so stage 10 is reached at 90 kills, with a cap of 10 alive and
        // enemy HP 100.
        Assert.Equal((90, 10, 100f), (c.destroyedBallNum, c.canExistEnemyNum, c.enemyHp));
        Assert.Equal(0.5f, c.intervalTime, 4);
        Assert.Equal(new[] { 10, 50, 20, 1, 1 }, Pool(c));
    }

    [Fact]
    public void EndlessSpawnsOnTheIntervalUpToTheCapWithChestsByGap()
    {
        var c = Start(10);
        c.planeCom.SetWeaponEnable(false);   // only the kills below free a place
        var star = GameObject.Find("StarBg").transform;
        Assert.Equal(0f, star.localPosition.x);
        EngineHost.SetMouse(centre + new Vector2(120, 0), true);
        EngineHost.Run(1f);
        // Dragging to the right moves the star background left, with no vertical shift.
        Assert.True(star.localPosition.x < 0 && star.localPosition.y == 0, "the stars move against the drag");
        int alive = c.enemies.Count;
        // With a one-second interval, two or three enemies are out after the start time.
        Assert.InRange(alive, 2, 3);
        EngineHost.Run(1f);
        // One more enemy spawns in the next second, since nothing dies while the weapon is off.
        Assert.Equal(alive + 1, c.enemies.Count);
        // A zero interval fills the field to its cap of five at once; a chest gap of 3 sets the
        // chest spacing the loop below checks.
        c.enemyChestGap = 3;
        c.intervalTime = 0;
        EngineHost.Run(0.1f);
        Assert.Equal(5, c.enemies.Count);
        // Spawned HP stays within 5 to 15 around stage 1's enemy HP of 10.
        Assert.All(c.enemies, e => Assert.InRange(e.GetMaxHP(), 5f, 15f));
        Assert.All(c.enemies, e => Assert.False(e.IsBeCounted()));
        var chests = new System.Collections.Generic.List<bool>();
        // Each non-player death followed by one step is replaced at once, holding five alive; over
        // six replacements, exactly two carry a chest.
        for (int i = 0; i < 6; i++)
        {
            var e = c.enemies[0];
            EvtDispatcher.Trigger(Events.OnEnemyDead, e, false);
            EngineHost.Step();
            Assert.Equal(5, c.enemies.Count);
            chests.Add(c.enemies.Last().HasChest());
        }
        Assert.Equal(2, chests.Count(h => h));
    }
}
