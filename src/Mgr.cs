using System;
using System.Collections.Generic;
using PririTo;
using UnityEngine;

/// <summary>
/// Hub of the game's managers. Init builds them in dependency order, publishes them here, starts
/// them, and calls back once every manager that cannot be skipped reports it is ready.
/// </summary>
public class Mgr : MonoSingleton<Mgr>
{
    public static IUIManager uiMgr;
    public static ISaveManager saveMgr;
    public static GameAudioManager audioMgr;
    public static IAssetManager assetMgr;
    public static GameADManager adMgr;
    public static IProtoManager protoMgr;
    public static AnalyticsManager analyMgr;
    public static ILocalizationManager localizationMgr;
    public static ISceneManager sceneMgr;
    public static ICacheManager cacheMgr;

    private List<IMgr> mgrs = new List<IMgr>();
    private Action onAllInited;

    public void Init(Action onAllInited)
    {
        this.onAllInited = onAllInited;
        // A new boot in the same process (host tests) may follow a quit.
        SupportBehavior.quitting = false;
        mgrs.Clear();

        // Every instance is published before any Init runs: CacheManager and SceneManager read
        // Mgr.assetMgr and Mgr.cacheMgr instead of the managers handed to them.
        var load = Add(new LoadManager());
        assetMgr = Add(new AssetManager(load));
        cacheMgr = Add(new CacheManager(assetMgr));
        saveMgr = Add(new SaveManager(load, new SaveFactory()));
        audioMgr = Add(new GameAudioManager(assetMgr, saveMgr));
        uiMgr = Add(new UIManager(assetMgr, cacheMgr, Const.UITYPE, Const.UIMATCH));
        localizationMgr = Add(new LocalizationManager(assetMgr, Const.UITYPE));
        protoMgr = Add(new StaticProtoDataManager());
        sceneMgr = Add(new SceneManager(cacheMgr));
        // The Pangle handler has no banners; GameADManager asks for the same Const ids.
        adMgr = Add(new GameADManager(new List<string>(),
            new List<string> { Const.UNIONPLATFORM_INTERSTITIAL_AD },
            new List<string> { Const.UNIONPLATFORM_REWARD_VIDEO_AD }));
        analyMgr = Add(new AnalyticsManager());
        Add(new EffectManager(assetMgr));
        Add(new UpdateManager(load));
        Add(new WebManager());
        Add(new ColorShootTutorialManager(saveMgr));

        for (int i = 0; i < mgrs.Count; i++)
        {
            mgrs[i].Init();
        }

        SupportBehavior.inst.m_onUpdate.Add(CheckInited);
    }

    private T Add<T>(T m) where T : IMgr
    {
        mgrs.Add(m);
        return m;
    }

    /// <summary>
    /// Polled every frame until all managers with CanSkip() == false report IsInited().
    /// </summary>
    private void CheckInited()
    {
        if (mgrs.Exists(m => !m.CanSkip() && !m.IsInited()))
        {
            return;
        }

        SupportBehavior.inst.m_onUpdate.Remove(CheckInited);
        Debug.Log("All managers inited (" + mgrs.Count + ")");
        var cb = onAllInited;
        onAllInited = null;
        if (cb != null)
        {
            cb();
        }
    }
}
