/*
 * Game-specific ad layer over ADManager. It limits interstitials to one per three requests and
 * suppresses them for VIP, permanent no-ad or an active no-ad period. It also counts completed
 * reward videos before reporting back to the caller.
 */
using PririTo;
using System;

public class GameADManager : ADManager
{
    public int iAdNum = 0;
    public GameADManager(System.Collections.Generic.List<string> bannerIds, System.Collections.Generic.List<string> interstitialIds, System.Collections.Generic.List<string> rewardVideoIds)
        : base(bannerIds, interstitialIds, rewardVideoIds)
    {
    }

    public void TryShowIAD()
    {
        iAdNum++;
        // For example, the first and second calls only count; the third calls ShowIAD and then
        // resets the counter to 0, even when ShowIAD skips the ad.
        if (iAdNum == 3)
        {
            ShowIAD();
            iAdNum = 0;
        }
    }

    public void ShowIAD()
    {
        if (SaveStatic.IsVIP())
        {
            Mgr.analyMgr.Event("VIPNoAD");
            return;
        }
        if (SaveStatic.IsNoAD())
        {
            Mgr.analyMgr.Event("ForeverNoAD");
            return;
        }
        var noadTime = SaveStatic.GetNoADTime();
        var nowTime = DateTime.Now;
        // Temporary no-ad lasts until the saved time, compared against local DateTime.Now.
        if (noadTime > nowTime)
        {
            Mgr.analyMgr.Event("TempNoAD");
            return;
        }

        ShowInterstitialAD(Const.UNIONPLATFORM_INTERSTITIAL_AD);//插屏
    }

    public void ShowRAD(Action<bool> cb, string evtName)
    {
        ShowRewardVideoAD(Const.UNIONPLATFORM_REWARD_VIDEO_AD, (flag) =>
        {
            // Only a completed view raises the saved watch count and logs evtName; the callback
            // gets the flag either way.
            if (flag)
            {
                SaveStatic.SetRewardVideoWatchedNum(SaveStatic.GetRewardVideoWatchedNum() + 1);
                Mgr.analyMgr.Event(evtName);
                cb(flag);
            }
            else
            {
                cb(flag);
            }
        });
    }

    public bool IsIADReady()
    {
        return IsInterstitialADReady(Const.UNIONPLATFORM_INTERSTITIAL_AD);//插屏
    }

    public bool IsRADReady()
    {
        return IsRewardADReady(Const.UNIONPLATFORM_REWARD_VIDEO_AD);//免费金币
    }
}
