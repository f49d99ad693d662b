/*
 * Manages banner, interstitial and reward-video ad units on top of a platform ad handler. Init
 * hands the three id lists to the handler. Once the handler reports back through OnInited, one
 * unit object is built per id, the interstitial and reward units start preloading, and then
 * isSDKInited is set. Until that flag is set, the show calls do nothing and the readiness calls
 * answer false; after that, each looks its unit up by id and forwards to it. lastADTime and
 * isPlayingVideoAD record when an ad was last shown and whether a reward video is on screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
namespace PririTo
{
    public class ADManager : IADManager, IMgr
    {
        public BaseADHandler adHandler;

        private List<string> banners = new List<string>();
        private List<string> interstitials = new List<string>();
        private List<string> rewardVideos = new List<string>();

        private List<BannerADUnit> bannerUnits = new List<BannerADUnit>();
        private List<InterstitialADUnit> interstitialUnits = new List<InterstitialADUnit>();
        private List<RewardVideoADUnit> rewardVideoUnits = new List<RewardVideoADUnit>();

        private bool isSDKInited;
        public float lastADTime;
        public bool isPlayingVideoAD;
        /// <summary>
        /// The lists are kept by reference, replacing the empty defaults, and are read again in
        /// Init and PreLoadADs.
        /// </summary>
        public ADManager(List<string> bannerIds, List<string> interstitialIds, List<string> rewardVideoIds)
        {
            banners = bannerIds;
            interstitials = interstitialIds;
            rewardVideos = rewardVideoIds;
        }

        public void Init()
        {
            adHandler = UnionPlatformADHandler.inst;
            adHandler.Init(banners, interstitials, rewardVideos, OnInited);
        }

        /// <summary>
        /// The flag is raised only after every unit exists, so a lookup that passes the isSDKInited
        /// check sees the complete unit lists.
        /// </summary>
        void OnInited()
        {
            PreLoadADs();
            isSDKInited = true;
        }
        public bool CanSkip()
        {
            return false;
        }
        /// <summary>
        /// Banner units are only created here. Interstitial and reward units are also told to
        /// preload right after each is added, reached through the last index.
        /// </summary>
        public void PreLoadADs()
        {
            for (int i = 0; i < banners.Count; ++i)
            {
                bannerUnits.Add(new BannerADUnit(adHandler, banners[i]));
            }
            for (int i = 0; i < interstitials.Count; ++i)
            {
                interstitialUnits.Add(new InterstitialADUnit(adHandler, interstitials[i]));
                interstitialUnits[interstitialUnits.Count - 1].Preload();
            }
            for (int i = 0; i < rewardVideos.Count; ++i)
            {
                rewardVideoUnits.Add(new RewardVideoADUnit(adHandler, rewardVideos[i]));
                rewardVideoUnits[rewardVideoUnits.Count - 1].Preload();
            }
        }

        /// <summary>
        /// Unlike the show and readiness methods, this asks the handler rather than the isSDKInited
        /// flag.
        /// </summary>
        public bool IsInited()
        {
            return adHandler.IsInited();
        }
        #region Private methods
        /// <summary>
        /// The three lookups share one pattern: a linear search by exact unitId that throws when
        /// the SDK flag is not set or no unit matches. For example, an id that was not in the
        /// constructor's lists throws "No Such Unit Id:" followed by that id.
        /// </summary>
        private BannerADUnit GetBannerUnit(string unitId)
        {
            if (isSDKInited)
            {
                for (int i = 0; i < bannerUnits.Count; ++i)
                {
                    if (bannerUnits[i].unitId.Equals(unitId))
                    {
                        return bannerUnits[i];
                    }
                }
                throw new System.Exception("No Such Unit Id:" + unitId);
            }
            else
            {
                throw new System.Exception("SDK Not Ready!");
            }
        }

        private RewardVideoADUnit GetVideoUnit(string unitId)
        {
            if (isSDKInited)
            {
                for (int i = 0; i < rewardVideoUnits.Count; ++i)
                {
                    if (rewardVideoUnits[i].unitId.Equals(unitId))
                    {
                        return rewardVideoUnits[i];
                    }
                }
                throw new System.Exception("No Such Unit Id:" + unitId);
            }
            else
            {
                throw new System.Exception("SDK Not Ready!");
            }
        }

        private InterstitialADUnit GetInterstitialUnit(string unitId)
        {
            if (isSDKInited)
            {
                for (int i = 0; i < interstitialUnits.Count; ++i)
                {
                    if (interstitialUnits[i].unitId.Equals(unitId))
                    {
                        return interstitialUnits[i];
                    }
                }
                throw new System.Exception("No Such Unit Id:" + unitId);
            }
            else
            {
                throw new System.Exception("SDK Not Ready!");
            }
        }
        #endregion
        #region Ready Methods
        /// <summary>
        /// The flag check makes this false before init, but an unknown id still throws from
        /// GetVideoUnit.
        /// </summary>
        public bool IsRewardADReady(string unitId)
        {
            return isSDKInited ? GetVideoUnit(unitId).IsReady() : false;
        }
        #endregion
        #region Interstistal AD
        public bool IsInterstitialADReady(string unitId)
        {
            return isSDKInited ? GetInterstitialUnit(unitId).IsReady() : false;
        }
        #endregion
        #region Banner
        public void ShowBannerAD(string unitId, eBannerADPosition pos)
        {
            if (isSDKInited)
                GetBannerUnit(unitId).Show(pos);
        }
        public void CloseBannerAD(string unitId)
        {
            if (isSDKInited)
                GetBannerUnit(unitId).Close();
        }
        #endregion
        #region Play AD
        /// <summary>
        /// Only one reward video may play at a time. When the SDK is not ready or a video is
        /// already playing, the method returns without calling cb. When the unit is not ready,
        /// cb(false) is called at once. Otherwise the flag stays set until the unit's callback
        /// runs, which stamps lastADTime, clears the flag and passes the result on.
        /// </summary>
        public void ShowRewardVideoAD(string unitId, System.Action<bool> cb)
        {
            if (isSDKInited && !isPlayingVideoAD)
            {
                var unit = GetVideoUnit(unitId);
                if (unit.IsReady())
                {
                    isPlayingVideoAD = true;
                    unit.Show((flag) =>
                    {
                        lastADTime = Time.time;
                        isPlayingVideoAD = false;
                        cb(flag);
                    });
                }
                else
                    cb(false);
            }
        }
        /// <summary>
        /// lastADTime is stamped as soon as Show is called, and nothing happens when the unit is
        /// not ready.
        /// </summary>
        public void ShowInterstitialAD(string unitId)
        {
            if (isSDKInited)
            {
                var unit = GetInterstitialUnit(unitId);
                if (unit.IsReady())
                {
                    unit.Show();
                    lastADTime = Time.time;
                }
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Releases the interstitial and reward-video units.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < rewardVideoUnits.Count; ++i)
            {
                rewardVideoUnits[i].Dispose();
            }
            for (int i = 0; i < interstitialUnits.Count; ++i)
            {
                interstitialUnits[i].Dispose();
            }
        }
        #endregion

    }
}
