
/// <summary>
/// Gathers the game's compile-time constants: balance values, tags, ad placement and event keys,
/// service keys, purchase ids and app settings. In the code shown here, BULLET_NUM_PER_SEC seeds
/// PlaneWeaponCom's fire rate. SHOOT_CD is the minimum game-time gap that AttackAndRefreshSkill
/// waits between Shoot calls, and BULLET_TAG is set on each bullet by BulletFactory.
/// </summary>
public class Const
{
    public const int PLANE_GOLD_INCREASE_VALUE = 2;
    /// <summary>
    /// With PlaneWeaponCom's default extra rate of 1, a weapon accrues 13 bullets per second. At a
    /// 0.05 s step per Shoot call that is 0.65 per call, so about one bullet every second call.
    /// </summary>
    public const int BULLET_NUM_PER_SEC = 12;

    public const float BULLET_ATK_INIT = 0.9f;
    public const float BULLET_ATK_MULTIPLE = 0.1f;
    public const float REWARD_INIT = 1f;
    public const float REWARD_MULTIPLE = 0.05f;
    public const float SKILL_INIT = 39f;
    public const float SKILL_MULTIPLE = 0.1f;
    public const float CHAPTERCOIN_INIT = 5f;
    public const float CHAPTERCOIN_MULTIPLE = 1.15f;

    public const int MAX_BULLET_SPEED_LV = 300;

    // 精英章节开始Id
    public const int NC_ELITE_START_CHAPTER_ID = 15;
    // 后续章节每增加1个敌人的过程指数
    public const float NC_ENEMY_COUNT = 1.2f;
    // 刚进入普通章节的敌机数量
    public const int NC_START_ENEMY_COUNT = 5;
    // 普通章节敌机血量差异系数
    public const float NC_DIFF_PARAM = 0.3f;
    // 每秒打死一个普通章节敌机，飞机的血量消耗比例
    public const float NC_PER_ENEMY_HP_COST_SEC = 0.5f;


    // 对应enemy的chapterId字段，-1表示无限模式，小于-1大于-2表述教学模式
    public const int ENDLESS_CHAPTER_ID = -1;
    public const int ENEMY_HP_NORMAL_RATIO = 1;

    // 子弹射击的冷却时间(子弹射击时间间隔)
    public const float SHOOT_CD = 0.05f;
    // 子弹射击速度
    public const float BULLET_SPEED = 2000f;

    public const string PLANE_TAG = "Plane";
    public const string ENEMY_TAG = "Enemy";
    /// <summary>
    /// Assigned to every bullet in BulletFactory.CreatBullet, so tag comparisons against this
    /// string pick out bullets.
    /// </summary>
    public const string BULLET_TAG = "Bullet";

    //技能icon
    public const string SKILL_UI_EXPLODE = "skillUIExplode";
    public const string SKILL_UI_SLOWDOWN = "skillUISlowDown";
    public const string SKILL_UI_FIREUP = "skillUIFireUp";
    public const string SKILL_UI_ALLCOLOR = "skillUIAllColor";

    //AD key
    public const string BANNER_AD1 = "YOUR_BANNER_AD_UNIT_ID";

    public const string REWARD_VIDEO_AD1 = "YOUR_REWARD_VIDEO_AD_UNIT_ID";
    public const string INTERSTITIAL_AD1 = "YOUR_INTERSTITIAL_AD_UNIT_ID";


    public const string UNIONPLATFORM_REWARD_VIDEO_AD = "YOUR_UNIONPLATFORM_REWARD_VIDEO_AD_ID";
    public const string UNIONPLATFORM_INTERSTITIAL_AD = "YOUR_UNIONPLATFORM_INTERSTITIAL_AD_ID";

    //AD销售点
    /// <summary>
    /// 免费强化飞机
    /// </summary>
    public const string FREE_UPGRADE_EVT = "ADUpgradeVideo";
    /// <summary>
    /// 普通章节结算-双倍奖励按钮
    /// </summary>
    public const string DOUBLE_CHAPTER_REWARD_EVT = "DoubleChapterRewardVideo";
    /// <summary>
    /// 主场景背包-看视频获得充足金币
    /// </summary>
    public const string ADSHOP_REWARD_EVT = "ADShopRewardVideo";
    /// <summary>
    /// 章节复活
    /// </summary>
    public const string CHAPTER_REVIVE_EVT = "NormalReviveVideo";
    /// <summary>
    /// 无尽 复活界面
    /// </summary>
    public const string ENDLESS_REVIVE_EVT = "EndlessReviveVideo";
    /// <summary>
    /// 主场景背包-看视频双倍奖励
    /// </summary>
    public const string DOUBLE_ADSHOP_REWARD_EVT = "DoubleADShopVideo";

    /// <summary>
    /// 看视频，无尽模式最高纪录双倍
    /// </summary>
    public const string ENDLESS_HIGHSCORE_DOUBLE_EVT = "EndlessDoubleVideo";
    public const string APPLOVIN_ID = "YOUR_APPLOVIN_SDK_KEY";
    public const string BUGLY_ID = "YOUR_BUGLY_APP_ID";

    /// <summary>
    /// 友盟打点
    /// </summary>
    public const string UMENG_ID = "YOUR_UMENG_APP_KEY";
    /// <summary>
    /// 用户数据追踪与分析
    /// </summary>
    public const string ADJUST_ID = "YOUR_ADJUST_APP_TOKEN";
    public const string FACEBOOK_ID = "YOUR_FACEBOOK_APP_ID";

    /// <summary>
    /// 付费点：永久VIP
    /// </summary>
    public const string PRODUCT_VIP_ID = "vip";
    /// <summary>
    /// 付费点：NOAD
    /// </summary>
    public const string PRODUCT_NOAD_ID = "noad";
    public const string EMAIL = "support@studio.example";

    // 请填写这些，没有的传空字符串""
    public const string APP_NAME = "";
    public const int APP_WIDTH = 720;
    public const int APP_HEIGHT = 1280;
    /// <summary>
    /// 一定要填，GameSparks密钥，到https://portal.gamesparks.net/, 然后选择 业务 - 》API -》 PreviewStubs 页签可以找到 
    /// </summary>
    public const string APP_SECRET = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";

    public const eUIType UITYPE = eUIType.UGUI;
    public const eUIMatchType UIMATCH = eUIMatchType.Dock;
    public const eLanguage APP_LANG = eLanguage.En;

    /// <summary>
    /// 最大同时添加加的场景数，可以增加，最多8个，超过8个，需要在unityAndroidManifest.cs中添加。
    /// </summary>
    public const int MAX_LOAD = 2;
}
