/*
 * On start, applies the saved sound and music toggles as full or zero volume, then starts
 * background music and adds the game panel. It schedules a notification that repeats daily only
 * once, using a saved flag so later runs skip it.
 */
using UnityEngine;

public class S1_GameScene : MonoBehaviour
{
    GamePanel pnl;

    readonly string NOTIFICATION_TITLE = "Got your money!";
    readonly string NOTIFICATION_CONTEXT = "Lots of money waiting for you here. Click and take a look";

    void Awake()
	{
	}

    void Start()
    {
        SetDefaultAudioSetting();
        Mgr.audioMgr.PlayBGM();
        pnl = Mgr.uiMgr.Add<GamePanel>();
        LoadNotification();
    }

    void LoadNotification()
    {
        if (!PlayerStatic.HasNotification())
        {
            // The 30 passed here is the delay in seconds before the first notification, matching
            // the helper's name.
            NotificationUtils.AddNotificationRepeatDayAfterSec(NOTIFICATION_TITLE, NOTIFICATION_CONTEXT, 30);
            PlayerStatic.SetNotification(true);
        }
    }


    void SetDefaultAudioSetting()
    {
        var snd = SaveStatic.GetSound();
        var bgm = SaveStatic.GetBGM();
        Mgr.audioMgr.SetVol(snd ? 1 : 0);
        Mgr.audioMgr.SetBGMVol(bgm ? 1 : 0);
    }
}
