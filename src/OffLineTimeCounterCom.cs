/*
 * Records login and logout times across the app's life and offers an offline reward when a player
 * returns. A login happens at Start and whenever focus comes back. It saves the login time and,
 * only if the player has reached a chapter, shows the reward panel for absences of one hour or
 * more. Losing focus or quitting stores the logout time.
 */
using System;
using UnityEngine;

public class OffLineTimeCounterCom : MonoBehaviour
{
    private void Awake()
    {
        PlayerStatic.ClearGameTime();
        // The object is kept across scene loads so focus and quit events are still caught after
        // scene changes.
        DontDestroyOnLoad(gameObject);

    }

    private void Start()
    {
        LoginGame();
    }

    private void HandleOfflineReward()
    {
        // Player data is reloaded first, so the chapter check and offline time read the stored
        // values.
        Mgr.saveMgr.Load<PlayerInfo>();
        if (SaveStatic.GetCurrentChapterId() == 0)
        {
            return;
        }
        //获取离线时间
        TimeSpan offlineTime = PlayerStatic.GetOfflineTime();

        // The panel opens only on the slide-to-start screen and only when no reward panel is
        // already showing, so a quick refocus cannot stack a second panel.
        if (offlineTime.TotalHours >= 1 && Mgr.uiMgr.Get<OfflineRewardPanel>() == null
            && Mgr.uiMgr.Get<SlideToStartPanel>()!=null)
        {
            Mgr.uiMgr.Add<OfflineRewardPanel>().ShowReward(offlineTime);
        }
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            Mgr.uiMgr.Get<OfflineRewardPanel>();
            LoginGame();
            return;
        }
        Mgr.uiMgr.Get<OfflineRewardPanel>();
        PlayerStatic.SaveLogoutTime();
    }

    //登入时间
    private void LoginGame()
    {
        // Login is recorded only while AppStatic.isFocusedGame is false.
        if (AppStatic.isFocusedGame == false)
        {
            PlayerStatic.SaveLoginTime();
            HandleOfflineReward();
        }
    }

    //直接退出
    private void OnApplicationQuit()
    {
        PlayerStatic.SaveLogoutTime();
        gameObject.SetActive(false);
    }
}
