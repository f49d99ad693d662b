/// <summary>
/// Lists the event identifiers used across the game: app lifecycle, touch, bullets, player,
/// enemies, chests, tutorials, and change notices for stored values such as coins, levels, unlocks,
/// scores, reward videos and VIP status. Only RecordEvent has an explicit value, 0, and every later
/// member takes the next integer in declaration order, so inserting or reordering members shifts
/// the numeric value of every member after it.
/// </summary>
public enum Events {
    // common
    RecordEvent = 0,
    OnSceneInit,                    // 场景初始化
    OnAppPause,                     // app被暂停
    OnAppAwake,
    OnAppQuit,

    // Touch
    OnTouchStart,                   // 玩家触碰时
    OnTouch,                        // 玩家触碰时
    OnTouchEnd,                     // 玩家触碰结束时

    // Bullet
    OnCreateBullet,                  // 创建子弹
    OnCreateRetinueBullet,
    OnCreateBlast,
    OnBulletHitEnemy,               // 子弹命中怪物

    // Player
    OnPlaneNearDead,                // 玩家即将死亡
    OnPlaneDead,                    // 玩家死亡

    // Enemy
    OnEnemyDead,                    // 怪物死亡
    OnChapterEnd,
    OnCreateEnemy,

    // Chest
    OnGetChest,
    OnCreateChest,

    // enemy do
    OnAddSkillSec,
    OnTutorial,
    OnTutorialFinish,
    OnResetGroupEnemyMove,

    OnRewardStopBallDead,

    OnBombDead,
    OnBossBeHit,

    OnGetCoin,
    OnEnemyReturnDirection,

    OnAddEnemyGroup,
    OnRemoveEnemyGroup,

    OnStopMoveDirection,

    OnPlaneColorChange,

    OnCoinChange,
    OnBulletPerSecLvChange,
    OnBulletAtkLvChange,
    OnRewardLvChange,
    OnSkillLevelUp,

    OnUnLockedPlanesChange,
    OnCurrentPlaneChange,
    OnCurrentChapterIdChange,
    OnUnLockedItemsChange,
    OnHighestScoreChange,

    OnRewardVideoWatchedNumChange,
    OnRewardVideoWatchedListChange,
    OnFreeUpgradeTimeChange,

    OnNoADChange,
    OnVIPChange,

    OnRemoteConfigFethComplete
}
