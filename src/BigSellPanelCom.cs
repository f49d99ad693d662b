/*
 * Holds references to the big-sell panel's images, texts and buttons. Awake looks each one up by a
 * fixed child path under BG, Middle or Top, and other code reads these public fields once the
 * object has woken. If a child is renamed or moved, its Find returns null and the GetComponent
 * after it throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class BigSellPanelCom : MonoBehaviour {
    public Image BGImg;
    public Text TitleTxt;
    public Image PlaneImg;
    public Button BuyBtn;
    public Button CancelBtn;
    public Image IconImg;
    public Image BGIconImg;
    public Text PriceTxt;
    public Text BtnTxt;
    void Awake() {
        BGImg = transform.Find("BG").GetComponent<Image>();
        TitleTxt = transform.Find("Middle/TitleTxt").GetComponent<Text>();
        PlaneImg = transform.Find("Middle/PlaneImg").GetComponent<Image>();
        BuyBtn = transform.Find("Middle/BuyBtn").GetComponent<Button>();
        CancelBtn = transform.Find("Top/CancelBtn").GetComponent<Button>();
        IconImg = transform.Find("Middle/Advantages/Advantage/IconImg").GetComponent<Image>();
        BGIconImg = transform.Find("Middle/BuyBtn/BGIconImg").GetComponent<Image>();
        PriceTxt = transform.Find("Middle/BuyBtn/PriceTxt").GetComponent<Text>();
        BtnTxt= transform.Find("Middle/BuyBtn/BtnTxt").GetComponent<Text>();
    }
}
