/*
 * Holds the shop panel's UI references and looks them up in Awake by fixed paths under its
 * transform. When a child is renamed or moved, transform.Find returns null and the GetComponent
 * call on it throws. The Item child under Grid is a template row that ADShopPanel clones once for
 * each plane entry, and it parents the clones to gridTransform.
 */
using UnityEngine;
using UnityEngine.UI;

public class ADShopPanelCom : MonoBehaviour
{
    public Image     BGImg;
    public ScrollRect DrawRootSRct;
    public Image     ViewPortImg;
    public LayoutGroup     GridLygp;
    public Button   backBtn;
    public Button   coinBtn;
    public Button   noADBtn;
    public Button   watchADBtn;
    public Text     coinTxt;
    public ItemCom  itemCom;
    public Transform gridTransform;

    private void Awake()
    {
        DrawRootSRct   = transform.Find("Root/Middle/DrawRoot").GetComponent<ScrollRect>();
        ViewPortImg = transform.Find("Root/Middle/DrawRoot/ViewPort").GetComponent<Image>();
        GridLygp  = transform.Find("Root/Middle/DrawRoot/ViewPort/Grid").GetComponent<LayoutGroup>();
        gridTransform = transform.Find("Root/Middle/DrawRoot/ViewPort/Grid").transform;
        itemCom   = transform.Find("Root/Middle/DrawRoot/ViewPort/Grid/Item").GetComponent<ItemCom>();

        coinTxt  = transform.Find("Up/BuyMoneyBtn/CoinNumLb").GetComponent<Text>();
        backBtn  = transform.Find("Up/BackBtn").GetComponent<Button>();
        coinBtn  = transform.Find("Up/BuyMoneyBtn").GetComponent<Button>();
        noADBtn  = transform.Find("Root/Middle/DrawRoot/Bottom/NoADBtn").GetComponent<Button>();
        watchADBtn = transform.Find("Root/Middle/DrawRoot/Bottom/FreeBtn").GetComponent<Button>();
    }
}
