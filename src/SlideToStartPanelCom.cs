/*
 * Caches the main menu's widgets so menu code can use fields instead of searching the hierarchy.
 * Awake looks up each one with Transform.Find, using a path relative to this object, and
 * overwrites whatever the Inspector held, so the prefab's child names and nesting are the real
 * contract. Awake runs when the object is instantiated active or is first activated, so read the
 * fields only after that. If a child is renamed or moved, Find returns null and the chained
 * GetComponent or gameObject throws, which leaves every later field in Awake unset.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Widget holder for the main menu (slidetostartpanel prefab). Every field is set by hierarchy
/// path in Awake; the menu is split into upPart (coins, settings, shop), middlePart (chapters,
/// plane preview, start buttons) and bottomPart (upgrade tabs), which slide away on start.
/// </summary>
public class SlideToStartPanelCom : MonoBehaviour {
    /// <summary>
    /// The three part roots are whole groups, so hiding or moving one also carries every widget
    /// found beneath it below.
    /// </summary>
    public GameObject upPart;
    public GameObject middlePart;
    public GameObject bottomPart;

    /// <summary>
    /// The top bar widgets all have paths starting with UpPart, so they move with upPart.
    /// </summary>
    public Text CoinNumLbTxt;
    public Button BuyMoneyBtn;
    public Text HighScoreTxt;
    public GameObject vipGo;
    public Button ConfigBtn;
    public Button VibrateBtn;
    public Image VibrateOnImg;
    public Image VibrateOffImg;
    public Button SoundBtn;
    public Image SoundOnImg;
    public Image SoundOffImg;
    public Button BGMBtn;
    public Image BGMOnImg;
    public Image BGMOffImg;
    public Button ADShopBtn;
    public GameObject NotificationGo;
    public Text ADShopNotificationTxt;
    public Button NoADBtn;
    public Button BigSellBtn;
    public Text BigSellEndTimeTxt;

    /// <summary>
    /// The chapter and start widgets all sit under MiddlePart and follow middlePart.
    /// </summary>
    public Image PrevChapterIconImg;
    public Text PrevChapterIdTxt;
    public Image PreImg;
    public Text CurChapterIdTxt;
    public Text NextChapterIdTxt;
    public GameObject PlaneRoot;
    public ShowPlaneTargetCom PlaneTarget;
    public Button NormalModeBtn;
    public Button EndlessModeBtn;
    public GameObject endlessMask;

    /// <summary>
    /// Each upgrade tab pairs a button with its gold background image, which is found as a child of
    /// that button.
    /// </summary>
    public Button DamLevelUpBtn;
    public Image DamGoldBGImg;
    public Button SpdLevelUpBtn;
    public Image SpdGoldBGImg;
    public Button SkillLevelUpBtn;
    public Image SkillGoldBGImg;
    public Button CoinLevelUpBtn;
    public Image CoinGoldBGImg;
    public Image ColorBGImg;
    public Text InfoTitleTxt;
    public Text DetailTxt;
    public Button UpgradeBtn;
    public Text UpgradePriceLbTxt;
    public Button AdUpgradeBtn;
    public Button FreeUpgradeBtn;

    /// <summary>
    /// Forced first-upgrade mask; its bottom edge is raised so the upgrade button stays uncovered.
    /// The arrow sits under it, so hiding the mask hides the arrow too.
    /// </summary>
    public RectTransform upgradeMaskRect;
    public GameObject arrowGo;

    /// <summary>
    /// The lookup order matters only when something fails: the first missing path throws and stops
    /// the rest of Awake.
    /// </summary>
    private void Awake() {
        upPart = transform.Find("UpPart").gameObject;
        middlePart = transform.Find("MiddlePart").gameObject;
        bottomPart = transform.Find("BottomPart").gameObject;

        // Paths use '/' to step down one level, and each segment must match a child's name
        // exactly.
        CoinNumLbTxt = transform.Find("UpPart/CoinBG/CoinNumLbTxt").GetComponent<Text>();
        BuyMoneyBtn = transform.Find("UpPart/CoinBG/BuyMoneyBtn").GetComponent<Button>();
        HighScoreTxt = transform.Find("UpPart/HighScore/HighScoreTxt").GetComponent<Text>();
        vipGo = transform.Find("UpPart/VIP").gameObject;
        ConfigBtn = transform.Find("UpPart/ConfigBtn").GetComponent<Button>();
        VibrateBtn = transform.Find("UpPart/VibrateBtn").GetComponent<Button>();
        VibrateOnImg = transform.Find("UpPart/VibrateBtn/VibrateOnImg").GetComponent<Image>();
        VibrateOffImg = transform.Find("UpPart/VibrateBtn/VibrateOffImg").GetComponent<Image>();
        SoundBtn = transform.Find("UpPart/SoundBtn").GetComponent<Button>();
        SoundOnImg = transform.Find("UpPart/SoundBtn/SoundOnImg").GetComponent<Image>();
        SoundOffImg = transform.Find("UpPart/SoundBtn/SoundOffImg").GetComponent<Image>();
        BGMBtn = transform.Find("UpPart/BGMBtn").GetComponent<Button>();
        BGMOnImg = transform.Find("UpPart/BGMBtn/BGMOnImg").GetComponent<Image>();
        BGMOffImg = transform.Find("UpPart/BGMBtn/BGMOffImg").GetComponent<Image>();
        ADShopBtn = transform.Find("UpPart/ADShopBtn").GetComponent<Button>();
        // NotificationGo holds ADShopNotificationTxt, so deactivating it hides the count text too.
        NotificationGo = transform.Find("UpPart/ADShopBtn/NotificationGo").gameObject;
        ADShopNotificationTxt = transform.Find("UpPart/ADShopBtn/NotificationGo/ADShopNotificationTxt").GetComponent<Text>();
        NoADBtn = transform.Find("UpPart/NoADBtn").GetComponent<Button>();
        BigSellBtn = transform.Find("UpPart/BigSellBtn").GetComponent<Button>();
        BigSellEndTimeTxt = transform.Find("UpPart/BigSellBtn/BigSellEndTimeTxt").GetComponent<Text>();

        // The previous chapter's icon is kept as an Image. For the current and next chapters, only
        // the id texts are found, through their icon objects.
        PrevChapterIconImg = transform.Find("MiddlePart/ChapterInfo/PrevChapterIcon").GetComponent<Image>();
        PrevChapterIdTxt = transform.Find("MiddlePart/ChapterInfo/PrevChapterIcon/PrevChapterIdTxt").GetComponent<Text>();
        PreImg = transform.Find("MiddlePart/ChapterInfo/PreImg").GetComponent<Image>();
        CurChapterIdTxt = transform.Find("MiddlePart/ChapterInfo/CurChapterIcon/CurChapterIdTxt").GetComponent<Text>();
        NextChapterIdTxt = transform.Find("MiddlePart/ChapterInfo/NextChapterIcon/NextChapterIdTxt").GetComponent<Text>();
        PlaneRoot = transform.Find("MiddlePart/PlaneRoot").gameObject;
        // When PlaneTarget has no ShowPlaneTargetCom, GetComponent gives null instead of throwing,
        // so that fault shows up only when the field is used.
        PlaneTarget = transform.Find("MiddlePart/PlaneTarget").GetComponent<ShowPlaneTargetCom>();
        NormalModeBtn = transform.Find("MiddlePart/NormalModeBtn").GetComponent<Button>();
        EndlessModeBtn = transform.Find("MiddlePart/EndlessModeBtn").GetComponent<Button>();
        // The endless mask is a child of EndlessModeBtn and is found through the button's path.
        endlessMask = transform.Find("MiddlePart/EndlessModeBtn/EndlessMask").gameObject;

        DamLevelUpBtn = transform.Find("BottomPart/Tabs/DamLevelUpBtn").GetComponent<Button>();
        DamGoldBGImg = transform.Find("BottomPart/Tabs/DamLevelUpBtn/DamGoldBGImg").GetComponent<Image>();
        SpdLevelUpBtn = transform.Find("BottomPart/Tabs/SpdLevelUpBtn").GetComponent<Button>();
        SpdGoldBGImg = transform.Find("BottomPart/Tabs/SpdLevelUpBtn/SpdGoldBGImg").GetComponent<Image>();
        SkillLevelUpBtn = transform.Find("BottomPart/Tabs/SkillLevelUpBtn").GetComponent<Button>();
        SkillGoldBGImg = transform.Find("BottomPart/Tabs/SkillLevelUpBtn/SkillGoldBGImg").GetComponent<Image>();
        CoinLevelUpBtn = transform.Find("BottomPart/Tabs/CoinLevelUpBtn").GetComponent<Button>();
        CoinGoldBGImg = transform.Find("BottomPart/Tabs/CoinLevelUpBtn/CoinGoldBGImg").GetComponent<Image>();
        ColorBGImg = transform.Find("BottomPart/Info/ColorBGImg").GetComponent<Image>();
        InfoTitleTxt = transform.Find("BottomPart/Info/InfoTitleTxt").GetComponent<Text>();
        DetailTxt = transform.Find("BottomPart/Info/DetailTxt").GetComponent<Text>();
        // The upgrade, ad upgrade and free upgrade buttons sit directly under BottomPart, outside
        // Tabs, so they do not belong to any single tab.
        UpgradeBtn = transform.Find("BottomPart/UpgradeBtn").GetComponent<Button>();
        UpgradePriceLbTxt = transform.Find("BottomPart/UpgradeBtn/UpgradePriceLbTxt").GetComponent<Text>();
        AdUpgradeBtn = transform.Find("BottomPart/AdUpgradeBtn").GetComponent<Button>();
        FreeUpgradeBtn = transform.Find("BottomPart/FreeUpgradeBtn").GetComponent<Button>();

        // UpgradeMask hangs directly from this object, not from any of the three parts, so sliding
        // the parts away leaves it where it is.
        upgradeMaskRect = transform.Find("UpgradeMask").GetComponent<RectTransform>();
        arrowGo = transform.Find("UpgradeMask/Arrow").gameObject;
    }
}
