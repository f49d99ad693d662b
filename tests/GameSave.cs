using System;
using System.IO;
using System.Reflection;
using BillingStandIn;
using ByteDance.Union;
using PririTo;
using UnityEngine;
using Xunit;

/// <summary>In-process tests share Mgr and EvtDispatcher statics, so they run one at a time.</summary>
[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection
{
}

/// <summary>Base of rule tests that need a real SaveManager on a fresh save folder (Mgr.saveMgr).</summary>
[Collection("game")]
public abstract class GameSave : IDisposable
{
    protected readonly string dir = HostRun.NewSaveFolder();

    protected GameSave()
    {
        EvtDispatcher.RemoveAllListener();
        EngineHost.PersistentDataPath = dir;
        NewSaveManager();
    }

    /// <summary>A new SaveManager on the same folder, as a restart makes.</summary>
    protected static void NewSaveManager()
    {
        var save = new SaveManager(new LoadManager(), new SaveFactory());
        Mgr.saveMgr = save;
        save.Init();
    }

    protected static void Edit<T>(Action<T> edit) where T : BaseSaveInfo, new()
    {
        var data = Mgr.saveMgr.Load<T>();
        edit(data);
        Mgr.saveMgr.Save(data);
    }

    public virtual void Dispose()
    {
        EvtDispatcher.RemoveAllListener();
        Mgr.saveMgr = null;
        Directory.Delete(dir, true);
    }
}

/// <summary>Base of rule tests that boot the game in this process: the engine starts clean, the console goes to
/// <see cref="log"/>, and after the test all a boot leaves behind (objects, pools, managers, test hooks) is undone.</summary>
public abstract class InProcessGame : GameSave
{
    /// <summary>What the game printed during the test.</summary>
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter stdout = Console.Out;

    protected InProcessGame()
    {
        ClearEngine();
        Console.SetOut(log);
    }

    /// <summary>Loads the first scene, with or without video fill, and runs it for the seconds given.</summary>
    protected static void BootFor(float seconds, bool videoFill = true)
    {
        SDK.SetFillForTest(videoFill);
        EngineHost.LoadFirstScene("S0_InitScene");
        EngineHost.Run(seconds);
    }

    /// <summary>The ad SDK's calls to the game's listener of the video shown: OnRewardVerify, OnVideoError.</summary>
    protected static IRewardAdInteractionListener VideoListener() => (IRewardAdInteractionListener)Activator.CreateInstance(
        typeof(UnionPlatformADHandler).GetNestedType("RewardAdInteractionListener", BindingFlags.NonPublic), Mgr.adMgr.adHandler, Const.UNIONPLATFORM_REWARD_VIDEO_AD);

    /// <summary>The SDK reports the shown video's reward as not verified (a skipped video).</summary>
    protected static void VideoUnverified() => VideoListener().OnRewardVerify(false, 3, "金币");

    /// <summary>A boot in this process leaves pools of destroyed objects behind.</summary>
    static void ClearEngine()
    {
        EngineHost.Reset();
        Singleton<PoolManager>.inst.pools.Clear();
    }

    public override void Dispose()
    {
        EngineHost.Quit();
        ClearEngine();
        Console.SetOut(stdout);
        SDK.SetFillForTest(true);
        AppStore.ApproveForTest(false);
        foreach (var f in typeof(Mgr).GetFields(BindingFlags.Public | BindingFlags.Static))
            f.SetValue(null, null);
        base.Dispose();
    }
}
