/*
 * Static access point over the save manager and proto data. Each call loads a PlayerInfo,
 * PlayerRecordInfo or SettingInfo through Mgr.saveMgr, reads or changes one part, and saves it
 * back; the class itself holds no fields between calls. Most setters clamp their input, save, then
 * fire an EvtDispatcher event with the old and new values. Purchase methods compare coin against a
 * price from GetLevelUpCoin or GetPlaneCoin before spending. Bullet rate, attack, reward
 * multiplier and skill values are computed on demand from the stored levels and plane data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全局数据通过 SaveStatic 获取
/// </summary>
public class SaveStatic
{
    /// <summary>
    /// The event gets the previous amount and the clamped one, so a stored 50 and c = -20 give (50,
    /// 0).
    /// </summary>
    public static void SetCoin( long c )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        // ensure coin is not negative
        long coin = Math.Max( 0, c );
        long oldCoin = player.coin;
        player.coin = coin;
        Mgr.saveMgr.Save<PlayerInfo>( player );

        EvtDispatcher.Trigger( Events.OnCoinChange, oldCoin, coin );
    }

    /// <summary>
    /// Levels are clamped to at least 1, so 0 or a negative lv is stored as 1. The three level
    /// setters below repeat the same load, clamp, save and trigger sequence, each with its own
    /// field and event.
    /// </summary>
    public static void SetBulletPerSecLv( int lv )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        int newLv = Mathf.Max( 1, lv );
        int old = player.bulletPerSecLv;
        player.bulletPerSecLv = newLv;
        Mgr.saveMgr.Save<PlayerInfo>( player );
        EvtDispatcher.Trigger( Events.OnBulletPerSecLvChange, old, newLv );
    }

    public static void SetBulletAtkLv( int lv )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        int newLv = Mathf.Max( 1, lv );
        int old = player.bulletAtkLv;
        player.bulletAtkLv = newLv;
        Mgr.saveMgr.Save<PlayerInfo>( player );
        EvtDispatcher.Trigger( Events.OnBulletAtkLvChange, old, newLv );
    }

    public static void SetRewardLv( int lv )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        int newLv = Mathf.Max( 1, lv );
        int old = player.rewardLv;
        player.rewardLv = newLv;
        Mgr.saveMgr.Save<PlayerInfo>( player );
        EvtDispatcher.Trigger( Events.OnRewardLvChange, old, newLv );
    }

    public static void SetSkillLv( int lv )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        int newLv = Mathf.Max( 1, lv );
        int old = player.skillLv;
        player.skillLv = newLv;
        Mgr.saveMgr.Save<PlayerInfo>( player );
        EvtDispatcher.Trigger( Events.OnSkillLevelUp, old, newLv );
    }

    /// <summary>
    /// Stores the caller's list object as the new value without copying it, unlike
    /// SetUnlockedItemsInShop, and applies no clamp or deduplication.
    /// </summary>
    public static void SetUnlockedPlanes( List<int> unlockeds )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        List<int> newPlanes = unlockeds;
        List<int> oldPlanes = player.unlockedPlanes;
        player.unlockedPlanes = newPlanes;
        Mgr.saveMgr.Save<PlayerInfo>( player );
        EvtDispatcher.Trigger( Events.OnUnLockedPlanesChange, oldPlanes, newPlanes );
    }

    /// <summary>
    /// The plane id is stored as given, with no range check.
    /// </summary>
    public static void SetCurrentPlaneId( int id )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        int newId = id;
        int oldId = player.currentPlaneId;
        player.currentPlaneId = newId;
        Mgr.saveMgr.Save<PlayerInfo>( player );
        EvtDispatcher.Trigger( Events.OnCurrentPlaneChange, oldId, newId );
    }

    /// <summary>
    /// Chapter ids below 0 become 0. Unlike PassChapter, there is no upper bound here.
    /// </summary>
    public static void SetCurrentChapterId( int cid )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        int newId = Mathf.Max( 0, cid );
        int oldId = player.currentChapterId;
        player.currentChapterId = newId;
        Mgr.saveMgr.Save<PlayerInfo>( player );
        EvtDispatcher.Trigger( Events.OnCurrentChapterIdChange, oldId, newId );
    }

    /// <summary>
    /// The value is written whether or not it exceeds the stored score; only negatives are clamped
    /// to 0.
    /// </summary>
    public static void SetHighestScore( long score )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        long newScore = Math.Max( 0, score );
        long oldScore = player.highestScore;
        player.highestScore = newScore;
        Mgr.saveMgr.Save<PlayerInfo>( player );
        EvtDispatcher.Trigger( Events.OnHighestScoreChange, oldScore, newScore );
    }

    /// <summary>
    /// This count lives in PlayerRecordInfo rather than PlayerInfo. Negative counts become 0.
    /// </summary>
    public static void SetRewardVideoWatchedNum( int num )
    {
        PlayerRecordInfo record = Mgr.saveMgr.Load<PlayerRecordInfo>();
        int newNum = Mathf.Max( 0, num );
        int oldNum = record.rewardVideoWatchedNum;
        record.rewardVideoWatchedNum = newNum;
        Mgr.saveMgr.Save<PlayerRecordInfo>( record );
        EvtDispatcher.Trigger( Events.OnRewardVideoWatchedNumChange, oldNum, newNum );
    }

    /// <summary>
    /// Both lists are copied, so the event's old argument is a snapshot and later changes to the
    /// caller's list do not reach the stored one. A null list throws from the List constructor.
    /// </summary>
    public static void SetUnlockedItemsInShop( List<int> list )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        List<int> oldList = new List<int>( player.unlockedItemsInShop );
        player.unlockedItemsInShop = new List<int>( list );
        Mgr.saveMgr.Save<PlayerInfo>( player );
        EvtDispatcher.Trigger( Events.OnUnLockedItemsChange, oldList, player.unlockedItemsInShop );
    }

    /// <summary>
    /// Stored as given, with no clamp.
    /// </summary>
    public static void SetFreeUpgradeTime( int t )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        int old = player.freeUpgradeTime;
        player.freeUpgradeTime = t;
        Mgr.saveMgr.Save<PlayerInfo>( player );
        EvtDispatcher.Trigger( Events.OnFreeUpgradeTimeChange, old, player.freeUpgradeTime );
    }

    /// <summary>
    /// If no end time has been saved yet, the old value sent with the event is the current time.
    /// The new time is stored as a string through TimeUtils.GetDateTimeStr.
    /// </summary>
    public static void SetNoADTime( DateTime t )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        DateTime old = DateTime.Now;
        if( !string.IsNullOrEmpty( player.noADEndTime ) )
        {
            old = TimeUtils.GetDateTime( player.noADEndTime );
        }

        player.noADEndTime = TimeUtils.GetDateTimeStr( t );
        Mgr.saveMgr.Save<PlayerInfo>( player );
        EvtDispatcher.Trigger( Events.OnFreeUpgradeTimeChange, old, t );
    }

    public static void SetNoAD( bool flag )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        bool old = player.noAD;
        player.noAD = flag;
        Mgr.saveMgr.Save<PlayerInfo>( player );
        EvtDispatcher.Trigger( Events.OnNoADChange, old, player.noAD );
    }

    /// <summary>
    /// Saves isVIP first, because each of the four calls after it loads and saves on its own. Those
    /// calls then replace the unlocked planes with every plane, add all plane shop items, set noAD,
    /// and set the reward-video count to 100.
    /// </summary>
    public static void SetVIP( bool flag )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        player.isVIP = flag;
        Mgr.saveMgr.Save<PlayerInfo> ( player );
        EvtDispatcher.Trigger( Events.OnVIPChange, player.isVIP );
        UnlockAllPlane();
        UnlockAllShopPlane();
        SetNoAD( true );
        SetRewardVideoWatchedNum( 100 );
    }

    public static bool IsVIP()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        return player.isVIP;
    }

    /// <summary>
    /// Sets startBigSell together with the end time and fires no event.
    /// </summary>
    public static void SetBigSellEndTime( DateTime time )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        player.bigSellEndTime = TimeUtils.GetDateTimeStr( time );
        player.startBigSell = true;
        Mgr.saveMgr.Save<PlayerInfo>( player );
    }

    public static DateTime GetBigSellEndTime()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        return TimeUtils.GetDateTime( player.bigSellEndTime );
    }

    public static bool IsBigSellStarted()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        return player.startBigSell;
    }

    public static bool IsNoAD()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        return player.noAD;
    }

    /// <summary>
    /// Writes the value of TimeUtils.GetDateTimeStr() with no argument into lastOpenGameDate.
    /// </summary>
    public static void RecordOpenGame()
    {
        PlayerRecordInfo record = Mgr.saveMgr.Load<PlayerRecordInfo>();
        record.lastOpenGameDate = TimeUtils.GetDateTimeStr();
        Mgr.saveMgr.Save<PlayerRecordInfo>( record );
    }

    /// <summary>
    /// Goes through SetCoin, so a negative g spends coin and the result is clamped at 0. For
    /// example, 10 + (-30) stores 0 and fires OnCoinChange with (10, 0).
    /// </summary>
    public static void IncreaseCoin( long g )
    {
        SetCoin( Mgr.saveMgr.Load<PlayerInfo>().coin + g );
    }

    /// <summary>
    /// Advances to the next chapter but never past maxC: c = 4 with maxC = 5 gives 5, and c = 5
    /// gives 5 again. This event carries only the new id, not the old and new pair that
    /// SetCurrentChapterId sends.
    /// </summary>
    public static void PassChapter( int c, int maxC )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        player.currentChapterId = Mathf.Min( c + 1, maxC );
        Mgr.saveMgr.Save<PlayerInfo>( player );
        EvtDispatcher.Trigger( Events.OnCurrentChapterIdChange, player.currentChapterId );
    }

    /// <summary>
    /// The price depends on the level before the upgrade: at level 1 it is 5 × 1.15 = 5.75, which
    /// Convert.ToInt64 rounds to 6. On success, coin, level and upgradeInChapter are saved in one
    /// write, and the event carries only the new level. On failure nothing is saved.
    /// </summary>
    public static bool BuySpdLevel()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        long price = GetLevelUpCoin( player.bulletPerSecLv );
        if( price <= player.coin )
        {
            player.coin -= price;
            player.bulletPerSecLv++;
            player.upgradeInChapter = player.currentChapterId;
            Mgr.saveMgr.Save<PlayerInfo>( player );
            EvtDispatcher.Trigger( Events.OnBulletPerSecLvChange, player.bulletPerSecLv );
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same flow as BuySpdLevel, applied to bulletAtkLv.
    /// </summary>
    public static bool BuyDamLevel()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        long price = GetLevelUpCoin( player.bulletAtkLv );
        if( price <= player.coin )
        {
            player.coin -= price;
            player.bulletAtkLv++;
            player.upgradeInChapter = player.currentChapterId;
            Mgr.saveMgr.Save<PlayerInfo>( player );
            EvtDispatcher.Trigger( Events.OnBulletAtkLvChange, player.bulletAtkLv );
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same flow for rewardLv, but upgradeInChapter is left unchanged. BuySkillLevel below does the
    /// same for skillLv.
    /// </summary>
    public static bool BuyRewardLevel()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        long price = GetLevelUpCoin( player.rewardLv );
        if( price <= player.coin )
        {
            player.coin -= price;
            player.rewardLv++;
            Mgr.saveMgr.Save<PlayerInfo>( player );
            EvtDispatcher.Trigger( Events.OnRewardLvChange, player.rewardLv );
            return true;
        }

        return false;
    }

    public static bool BuySkillLevel()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        long price = GetLevelUpCoin( player.skillLv );
        if( price <= player.coin )
        {
            player.coin -= price;
            player.skillLv++;
            Mgr.saveMgr.Save<PlayerInfo>( player );
            EvtDispatcher.Trigger( Events.OnSkillLevelUp, player.skillLv );
            return true;
        }

        return false;
    }

    public static bool BuyPlane( int id )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        // Price is the plane's Cost, doubled for each plane already unlocked (GetPlaneCoin).
        long price = GetPlaneCoin( id );
        if( price <= player.coin )
        {
            // The plane is added and saved before SetCoin, which loads PlayerInfo again and
            // subtracts from the coin value read here. The price was taken before the add, so the
            // count used in GetPlaneCoin excludes this plane.
            player.unlockedPlanes.Add( id );
            Mgr.saveMgr.Save<PlayerInfo>( player );
            SetCoin( player.coin - price );
            return true;
        }

        return false;
    }

    /// <summary>
    /// 获取当前金币
    /// </summary>
    public static long GetCoin()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        return player.coin;
    }

    public static int GetBulletPerSecLv()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        return player.bulletPerSecLv;
    }

    public static int GetBulletAtkLv()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        return player.bulletAtkLv;
    }

    public static int GetRewardLv()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        return player.rewardLv;
    }

    public static int GetSkillLv()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        return player.skillLv;
    }

    /// <summary>
    /// Returns the loaded PlayerInfo's list itself, without copying it.
    /// </summary>
    public static List<int> GetUnlockedPlanes()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        return player.unlockedPlanes;
    }

    public static List<int> GetUnlockedItems()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        return player.unlockedItemsInShop;
    }

    public static int GetFreeUpgradeTime()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        return player.freeUpgradeTime;
    }

    /// <summary>
    /// Parses the stored end-time string with TimeUtils.GetDateTime.
    /// </summary>
    public static DateTime GetNoADTime()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        return TimeUtils.GetDateTime( player.noADEndTime );
    }

    public static int GetCurrentChapterId()
    {
        return Mgr.saveMgr.Load<PlayerInfo>().currentChapterId;
    }

    public static int GetCurrentPlaneId()
    {
        return Mgr.saveMgr.Load<PlayerInfo>().currentPlaneId;
    }

    public static long GetHighestScore()
    {
        return Mgr.saveMgr.Load<PlayerInfo>().highestScore;
    }

    public static int GetRewardVideoWatchedNum()
    {
        return Mgr.saveMgr.Load<PlayerRecordInfo>().rewardVideoWatchedNum;
    }

    /// <summary>
    /// Settings live in SettingInfo, which is saved separately from PlayerInfo. These setters fire
    /// no event.
    /// </summary>
    public static void SetVibrate( bool flag )
    {
        SettingInfo setting = Mgr.saveMgr.Load<SettingInfo>();
        setting.vibrate = flag;
        Mgr.saveMgr.Save<SettingInfo>( setting );
    }

    public static bool GetVibrate()
    {
        SettingInfo setting = Mgr.saveMgr.Load<SettingInfo>();
        return setting.vibrate;
    }

    public static void SetSound( bool flag )
    {
        SettingInfo setting = Mgr.saveMgr.Load<SettingInfo>();
        setting.sound = flag;
        Mgr.saveMgr.Save<SettingInfo>( setting );
    }

    public static bool GetSound()
    {
        SettingInfo setting = Mgr.saveMgr.Load<SettingInfo>();
        return setting.sound;
    }

    public static void SetBGM( bool flag )
    {
        SettingInfo setting = Mgr.saveMgr.Load<SettingInfo>();
        setting.bgm = flag;
        Mgr.saveMgr.Save<SettingInfo>( setting );
    }

    public static bool GetBGM()
    {
        SettingInfo setting = Mgr.saveMgr.Load<SettingInfo>();
        return setting.bgm;
    }

    /// <summary>
    /// Linear search over m_EnemyData. The match is returned through Clone rather than as the
    /// stored entry, and an id with no match throws.
    /// </summary>
    public static EnemyData GetEnemyDataById( int id )
    {
        DataSources ds = Mgr.protoMgr.GetData();
        for( int i = 0; i < ds.m_EnemyData.Count; ++i )
        {
            if( ds.m_EnemyData[i].Id == id )
            {
                return ds.m_EnemyData[i].Clone();
            }
        }

        throw new Exception( "No Enemy Data Found!" );
    }

    /// <summary>
    /// Same search and Clone over m_PlaneData. GetPlaneBulletPerSec and GetPlaneBulletAtk pass this
    /// exception on when pid is unknown.
    /// </summary>
    public static PlaneData GetPlaneDataById( int id )
    {
        DataSources ds = Mgr.protoMgr.GetData();
        for( int i = 0; i < ds.m_PlaneData.Count; ++i )
        {
            if( ds.m_PlaneData[i].Id == id )
            {
                return ds.m_PlaneData[i].Clone();
            }
        }

        throw new Exception( "No Plane Data Found!" );
    }

    /// <summary>
    /// The factor is PLANE_GOLD_INCREASE_VALUE raised to the number of planes already unlocked. It
    /// is floored to an int before multiplying by Cost, so a factor of 1.5 with Cost 100 gives 100,
    /// not 150. An id not found in m_PlaneData throws.
    /// </summary>
    public static int GetPlaneCoin( int id )
    {
        DataSources ds = Mgr.protoMgr.GetData();
        int unclockedNum = Mgr.saveMgr.Load<PlayerInfo>().unlockedPlanes.Count;
        float factor = Mathf.Pow( Const.PLANE_GOLD_INCREASE_VALUE, unclockedNum );
        for( int i = 0; i < ds.m_PlaneData.Count; ++i )
        {
            if( ds.m_PlaneData[i].Id == id )
            {
                return Mathf.FloorToInt( factor ) * ds.m_PlaneData[i].Cost;
            }
        }

        throw new Exception( "no data found! id:" + id );
    }

    /// <summary>
    /// Mean of the four upgrade prices with integer division, so a sum of 27 gives 6.
    /// </summary>
    public static long GetAverLevelUpCoin()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        long atkC = GetLevelUpCoin( player.bulletAtkLv );
        long spdC = GetLevelUpCoin( player.bulletPerSecLv );
        long skillC = GetLevelUpCoin( player.skillLv );
        long rewardC = GetLevelUpCoin( player.rewardLv );
        return ( atkC + spdC + skillC + rewardC ) / 4;
    }

    /// <summary>
    /// Price curve 5 × 1.15^level, rounded to the nearest whole number by Convert.ToInt64: level 0
    /// gives 5, level 1 gives 6, and level 10 gives about 20.2, so 20.
    /// </summary>
    public static long GetLevelUpCoin( int level )
    {
        return Convert.ToInt64( 5f * Mathf.Pow( 1.15f, level ) );
    }

    /// <summary>
    /// Three quarters of the average upgrade price, rounded up. Levels 1, 1, 1 and 10 give 6 + 6 +
    /// 6 + 20 = 38, then 38 / 4 × 3 = 28.5, so 29. Unlike GetAverLevelUpCoin, the division is done
    /// in float. Each Get*Lv call loads PlayerInfo again.
    /// </summary>
    public static long GetOfflineCoin()
    {
        return Mathf.CeilToInt(
            ( GetLevelUpCoin( GetBulletAtkLv() )
            + GetLevelUpCoin( GetBulletPerSecLv() )
            + GetLevelUpCoin( GetSkillLv() )
            + GetLevelUpCoin( GetRewardLv() ) ) * 1f / 4 * 3 );
    }

    /// <summary>
    /// Base rate plus two per bulletPerSecLv, so level 3 adds 6 to Const.BULLET_NUM_PER_SEC.
    /// </summary>
    public static int GetBulletPerSec()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        return Const.BULLET_NUM_PER_SEC + player.bulletPerSecLv * 2;
    }

    public static bool GetFirstDoubleReward()
    {
        return Mgr.saveMgr.Load<PlayerInfo>().firstDoubleReward;
    }

    public static void SetFirstDoubleReward( bool flag )
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        player.firstDoubleReward = flag;
        Mgr.saveMgr.Save<PlayerInfo>( player );
    }

    /// <summary>
    /// Adds the plane's SpdLv directly to the player's rate.
    /// </summary>
    public static int GetPlaneBulletPerSec( int pid )
    {
        PlaneData data = GetPlaneDataById( pid );
        return GetBulletPerSec() + data.SpdLv;
    }

    public static float GetBulletAtk()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
		return Const.BULLET_ATK_INIT + player.bulletAtkLv * Const.BULLET_ATK_MULTIPLE;
    }

    /// <summary>
    /// The plane's AtkLv counts as hundredths, so AtkLv 25 adds 0.25 to GetBulletAtk.
    /// </summary>
    public static float GetPlaneBulletAtk( int pid )
    {
        PlaneData data = GetPlaneDataById( pid );
        return GetBulletAtk() + data.AtkLv * 1f / 100 * 1;
    }

    /// <summary>
    /// Each reward level above 1 adds 5%, doubled for VIP. Level 5 gives 1.2 normally and 1.4 with
    /// VIP; level 1 gives 1 either way.
    /// </summary>
    public static float GetReward()
    {
        int vipF = 1;
        if( IsVIP() )
        {
            vipF = 2;
        }

        return 1 + ( GetRewardLv() - 1 ) * 0.05f * vipF;
    }

    /// <summary>
    /// A base of 12 + lv, scaled up 10% per level above 1, then multiplied by 3. Level 1 gives 13 ×
    /// 1 × 3 = 39, and level 3 gives 15 × 1.2 × 3 = 54.
    /// </summary>
    public static float GetSkill()
    {
        int lv = GetSkillLv();
        return ( 12 + lv ) * ( 1 + 0.1f * ( lv - 1 ) ) * 3; //持续3秒
    }

    /// <summary>
    /// Replaces unlockedPlanes with every plane id from DicStatic, in that list's order, discarding
    /// the previous contents.
    /// </summary>
    public static void UnlockAllPlane()
    {
        List<PlaneData> datas = DicStatic.GetAllPlaneDatas();
        var list = new List<int>();
        for( int i = 0; i < datas.Count; ++i )
        {
            list.Add( datas[ i ].Id );
        }

        PlayerInfo p = Mgr.saveMgr.Load<PlayerInfo>();
        p.unlockedPlanes = list;
        Mgr.saveMgr.Save<PlayerInfo>( p );
    }

    /// <summary>
    /// Collects the ids of shop entries whose ItemType is eItemType.Plane, appends the existing
    /// unlockedItemsInShop after them, and stores the combined list.
    /// </summary>
    public static void UnlockAllShopPlane()
    {
        List<ShopData> datas = DicStatic.GetAllShopDatas();
        var list = new List<int>();
        for( int i = 0; i < datas.Count; ++i )
        {
            if( datas[ i ].ItemType == (int)eItemType.Plane )
            {
                list.Add( datas[ i ].Id );
            }
        }

        PlayerInfo p = Mgr.saveMgr.Load<PlayerInfo>();
        list.AddRange( p.unlockedItemsInShop );
        p.unlockedItemsInShop = list;
        Mgr.saveMgr.Save<PlayerInfo>( p );
    }

    /// <summary>
    /// True while the saved no-ad end time is later than now, or while the noAD flag is set.
    /// </summary>
    public static bool CantPlayIAD()
    {
        return GetNoADTime() > DateTime.Now || IsNoAD();
    }

    public static void SetFirstOpenShop( bool flag )
    {
        PlayerInfo player = Mgr.saveMgr.Load< PlayerInfo > ();
        player.firstOpenShop = flag;
        Mgr.saveMgr.Save<PlayerInfo>( player );
    }

    public static bool GetFirstOpenShop()
    {
        PlayerInfo player = Mgr.saveMgr.Load< PlayerInfo > ();
        return player.firstOpenShop;
    }

    /// <summary>
    /// True only when every one of the four levels is at most 1. The level setters never store less
    /// than 1.
    /// </summary>
    public static bool HasNoUpgrade()
    {
        PlayerInfo player = Mgr.saveMgr.Load<PlayerInfo>();
        return player.bulletAtkLv <= 1
            && player.bulletPerSecLv <= 1
            && player.rewardLv <= 1
            && player.skillLv <= 1;
    }
}
