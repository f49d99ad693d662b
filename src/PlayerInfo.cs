/*
 * Defines three saved data records and static helpers around them. Each record class fills its
 * fields in InitDefault, and SaveFactory maps each record type to its own file under Unity's
 * persistentDataPath, throwing for any other type. PlayerStatic holds no state: each helper loads
 * PlayerRecordInfo through Mgr.saveMgr, reads or changes fields, and saves the whole record again
 * when it changed something. Dates are kept as strings written and parsed by TimeUtils.
 */
using System;
using System.Collections.Generic;
using PririTo;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine;

public class PlayerInfo : BaseSaveInfo
{
	public long coin;
	public int bulletPerSecLv;
	public int bulletAtkLv;
	public int rewardLv;
	public int skillLv;
	public List<int> unlockedPlanes;
	public int currentPlaneId;
	public int currentChapterId;
	public long highestScore;
	public List<int> unlockedItemsInShop;
	public bool firstOpenShop;
	public bool firstDoubleReward;
	public bool firstRevive;
	public int freeUpgradeTime;
	public string noADEndTime;
	public bool noAD;
	public string bigSellEndTime;
	public bool startBigSell;
	public bool isVIP;

	public override void InitDefault()
	{
		coin = 0;
		bulletPerSecLv = 1;
		bulletAtkLv = 1;
		rewardLv = 1;
		skillLv = 1;
		// Plane 0 starts unlocked and selected, matching currentPlaneId.
		unlockedPlanes = new List<int> { 0 };
		currentPlaneId = 0;
		currentChapterId = 0;
		highestScore = 0;
		// Reset here as well as in its field initializer, so restoring defaults also restores it.
		upgradeInChapter = -1;

		unlockedItemsInShop = new List<int>(); 
		firstOpenShop = true;
		firstDoubleReward = true;
		firstRevive = true;
		freeUpgradeTime = 0;
		// Both end times start at the moment the defaults are created, with noAD and startBigSell
		// off.
		noADEndTime = TimeUtils.GetDateTimeStr ();
		noAD = false;
		bigSellEndTime = TimeUtils.GetDateTimeStr ();
		startBigSell = false;
		isVIP = false;
	}

	// 是否在章节内升级过,-1表示不在(章节id)
	public int upgradeInChapter = -1;
}

public class PlayerRecordInfo : BaseSaveInfo
{
	public string installGameDate;
	public string lastOpenGameDate;
	public string lastLeaveGameDate;
	public string lastSignupDate;
	public string nextRateUsDate;
	public bool hasRateUs;
	public int signupDays;
	public List<int> tutorialRecord;
	public string lastWatchADTime;
	public int rewardVideoWatchedNum;  //总共观看多个  
	public int watchVideoNumToday;

	public bool hasNotification;

	/// <summary>
	/// App times from TimeScaleStatic; InitDefault leaves them at 0, the same value ClearGameTime
	/// sets.
	/// </summary>
	public float lastOpenGameTime;
	public float lastLeaveGameTime;

	public override void InitDefault()
	{
		lastLeaveGameDate = TimeUtils.GetDateTimeStr ();
		installGameDate = TimeUtils.GetDateTimeStr ();
		lastOpenGameDate = TimeUtils.GetDateTimeStr ();
		lastWatchADTime = TimeUtils.GetDateTimeStr ();
		// The next rating time starts two hours after the defaults are created.
		nextRateUsDate = TimeUtils.GetDateTimeStr (System.DateTime.Now.AddHours(2.0));
		hasRateUs = false;
		// A blank date tells Signup and CanSignup that no sign-in has happened yet.
		lastSignupDate = "";
		signupDays = 0;
		tutorialRecord = new List<int> ();
		rewardVideoWatchedNum = 0;
		watchVideoNumToday = 0; 
		hasNotification = false;
	}
}

public class PlayerStatic
{
	//记录观看次数
	public static void RecordWatchRewardAD()
	{
		PlayerRecordInfo info = Mgr.saveMgr.Load<PlayerRecordInfo>();
		info.rewardVideoWatchedNum++; 
		// The total always grows, but the daily count restarts at 1 when the last watch was on
		// another calendar day. Example: last watch at 23:50 and this one at 00:10 the next day,
		// so today's count becomes 1.
		DateTime lastTime =TimeUtils.GetDateTime(info.lastWatchADTime); 
		//超过一天就算观看时间为0                    
		if(System.DateTime.Now.Date != lastTime.Date)                  
			info.watchVideoNumToday =1;              
		else                  
			info.watchVideoNumToday++; 
		// Stamped after the comparison above, which needs the previous time.
		info.lastWatchADTime = TimeUtils.GetDateTimeStr ();
		Mgr.saveMgr.Save<PlayerRecordInfo>(info);
	}
	//上一次观看时间
	public static DateTime  GetLastWatchADTime()
	{
		return  TimeUtils.GetDateTime(Mgr.saveMgr.Load<PlayerRecordInfo>().lastWatchADTime);
	}
	//今天观看次数
	public static int GetTodayWatchRewardADTime()
	{
		return Mgr.saveMgr.Load<PlayerRecordInfo>().watchVideoNumToday;
	}
	//安装天数
	public static int GetInstallDays()
	{
		PlayerRecordInfo data= Mgr.saveMgr.Load<PlayerRecordInfo>();
		// Whole days of the span from TimeUtils.GetTimeSub; TimeSpan.Days drops the partial day.
		return TimeUtils.GetTimeSub (System.DateTime.Now, TimeUtils.GetDateTime (data.installGameDate)).Days;
	}
	//记录上次退出游戏时间
	public static void RecordLastLeaveGame()
	{
		PlayerRecordInfo info = Mgr.saveMgr.Load<PlayerRecordInfo>();
		info.lastLeaveGameDate = TimeUtils.GetDateTimeStr();
		Mgr.saveMgr.Save<PlayerRecordInfo>(info);
	}

	//记录上次打开游戏时间
	public static void RecordOpenGame()
	{
		PlayerRecordInfo info = Mgr.saveMgr.Load<PlayerRecordInfo>();
		info.lastOpenGameDate = TimeUtils.GetDateTimeStr();
		Mgr.saveMgr.Save<PlayerRecordInfo>(info);
	}

	//安装游戏日期
	public static DateTime GetInstallGameDate()
	{
		return TimeUtils.GetDateTime(Mgr.saveMgr.Load<PlayerRecordInfo>().installGameDate);
	}

	//签到
	public static bool Signup()
	{
		PlayerRecordInfo data = Mgr.saveMgr.Load<PlayerRecordInfo>();
		// Allows one sign-in per calendar day, compared by date only, so signing at 23:59 and
		// again at 00:01 counts twice. signupDays counts every accepted sign-in and is not reset
		// here, and nothing is saved when the sign-in is refused.
		if (string.IsNullOrEmpty(data.lastSignupDate) || TimeUtils.GetDateTime(data.lastSignupDate).Date < DateTime.Now.Date)
		{
			data.lastSignupDate = TimeUtils.GetDateTimeStr ();
			++data.signupDays;
			Mgr.saveMgr.Save<PlayerRecordInfo> (data);
			return true;
		}
		return false;
	}

	//签到天数
	public static int GetSignupDays()
	{
		return Mgr.saveMgr.Load<PlayerRecordInfo>().signupDays;
	}

	//能否签到
	public static bool CanSignup()
	{
		PlayerRecordInfo data = Mgr.saveMgr.Load<PlayerRecordInfo>();
		if (string.IsNullOrEmpty(data.lastSignupDate))
			return true;
		// Same test as Signup, without recording anything.
		return TimeUtils.GetDateTime(data.lastSignupDate).Date < DateTime.Now.Date;
	}

	public static void SaveLoginTime()
	{
		PlayerRecordInfo data = Mgr.saveMgr.Load<PlayerRecordInfo>();

		data.lastOpenGameDate = TimeUtils.GetDateTimeStr();
		// Stores the app time alongside the date, and marks the game focused after saving.
		data.lastOpenGameTime = MonoSingleton<TimeScaleStatic>.inst.GetAppTime();
		Mgr.saveMgr.Save<PlayerRecordInfo>(data);

		AppStatic.isFocusedGame = true;
	}
	public static void SaveLogoutTime()
	{
		PlayerRecordInfo data = Mgr.saveMgr.Load<PlayerRecordInfo>();
		data.lastLeaveGameDate = TimeUtils.GetDateTimeStr();
		// Mirror of SaveLoginTime: stores the leave date and app time, then marks the game
		// unfocused.
		data.lastLeaveGameTime = MonoSingleton<TimeScaleStatic>.inst.GetAppTime();
		Mgr.saveMgr.Save<PlayerRecordInfo>(data);

		AppStatic.isFocusedGame = false;
	}

	public static void ClearGameTime()
	{
		PlayerRecordInfo data = Mgr.saveMgr.Load<PlayerRecordInfo>();
		// Zeroes only the float app times; the date strings stay as they are.
		data.lastLeaveGameTime = 0;
		data.lastOpenGameTime = 0;
		Mgr.saveMgr.Save<PlayerRecordInfo>(data);
	}
	public static TimeSpan GetOfflineTime()
	{
		PlayerRecordInfo info = Mgr.saveMgr.Load<PlayerRecordInfo> ();
		DateTime lastLeaveTime = TimeUtils.GetDateTime (info.lastLeaveGameDate);
		DateTime nowOpenTime = TimeUtils.GetDateTime (info.lastOpenGameDate);

		// Uses the stored open date rather than now, so it measures the gap before the latest open
		// only after SaveLoginTime or RecordOpenGame ran following the last leave.
		return TimeUtils.GetTimeSub(lastLeaveTime,nowOpenTime);
	}

	public static TimeSpan GetLastLeaveGameTime()
	{
		DateTime lastLeaveTime = TimeUtils.GetDateTime (Mgr.saveMgr.Load<PlayerRecordInfo> ().lastLeaveGameDate);
		// The span's ticks equal the stored moment's ticks, so it is the time since
		// DateTime.MinValue, not the time elapsed until now.
		return new TimeSpan (lastLeaveTime.Ticks);
	}
	public static TimeSpan GetLastOpenGameTime()
	{
		DateTime lastOpenTime = TimeUtils.GetDateTime (Mgr.saveMgr.Load<PlayerRecordInfo> ().lastOpenGameDate);
		return new TimeSpan (lastOpenTime.Ticks);
	}

	public static float GetLastOpenTime()
	{
		PlayerRecordInfo info = Mgr.saveMgr.Load<PlayerRecordInfo> ();
		return info.lastOpenGameTime;
	}

	public static float GetLastLeaveTime()
	{
		PlayerRecordInfo info = Mgr.saveMgr.Load<PlayerRecordInfo> ();
		return info.lastLeaveGameTime;
	}

	public static void SetHasRateUs(bool flag)
	{
		PlayerRecordInfo data = Mgr.saveMgr.Load<PlayerRecordInfo> ();
		data.hasRateUs = flag;
		Mgr.saveMgr.Save<PlayerRecordInfo>(data);
	}

	public static bool HasRateUs()
	{
		PlayerRecordInfo data = Mgr.saveMgr.Load<PlayerRecordInfo> ();
		return data.hasRateUs;
	}

	public static DateTime GetNextRateUsTime()
	{
		PlayerRecordInfo data = Mgr.saveMgr.Load<PlayerRecordInfo> ();
		return TimeUtils.GetDateTime(data.nextRateUsDate);
	}

	public static void AddRateTimeAfterHour(float h)
	{
		PlayerRecordInfo data = Mgr.saveMgr.Load<PlayerRecordInfo> ();
		// Pushes the next rating time h hours past now, not past the previous due time.
		data.nextRateUsDate = TimeUtils.GetDateTimeStr (DateTime.Now.AddHours (h));
		Mgr.saveMgr.Save<PlayerRecordInfo>(data);
	}

	public static bool HasNotification()
	{
		PlayerRecordInfo data = Mgr.saveMgr.Load<PlayerRecordInfo> ();
		return data.hasNotification;
	}

	public static void SetNotification(bool flag)
	{
		PlayerRecordInfo data = Mgr.saveMgr.Load<PlayerRecordInfo> ();
		data.hasNotification = flag;
		Mgr.saveMgr.Save<PlayerRecordInfo> (data);
	}
}

public class SettingInfo : BaseSaveInfo
{
	public bool vibrate;
	public bool sound;
	public bool bgm;

	public override void InitDefault()
	{
		vibrate = true;
		sound = true;
		bgm = true;
	}
}
public class SaveFactory
{
	public virtual string GetPath<T>()
	{
		var t = typeof(T);
		// Types are matched exactly, so a subclass of a record has no path and throws.
		if (t == typeof(PlayerInfo))
			return UnityEngine.Application.persistentDataPath + "/playerinfo.sav";
		if (t == typeof(SettingInfo))
			return UnityEngine.Application.persistentDataPath + "/setting.sav";
		if (t == typeof(PlayerRecordInfo))
			return UnityEngine.Application.persistentDataPath + "/playerrecord.sav";
		throw new Exception("No path for this type:" + t.ToString());
	}
}
