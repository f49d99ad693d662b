using System;
using System.IO;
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

    public void Dispose()
    {
        EvtDispatcher.RemoveAllListener();
        Mgr.saveMgr = null;
        Directory.Delete(dir, true);
    }
}
