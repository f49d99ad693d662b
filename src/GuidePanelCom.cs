/*
 * Resolves the guide panel's mask, click item, finger and text by fixed child paths in Awake.
 * ClickItemBtn and ClickItemGo refer to the same child, one as its Button and one as its
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuidePanelCom : MonoBehaviour {
    public Image MaskImg;
    public Button ClickItemBtn;
    public Image FingerImg;
    public GameObject ClickItemGo;
    public GameObject FingerGo;
    public Text GuideTxt;

    void Awake() {
        MaskImg = transform.Find("Mask").GetComponent<Image>();
ClickItemBtn = transform.Find("Root/ClickItem").GetComponent<Button>();
FingerImg = transform.Find("Root/ClickItem/Finger/FingerImg").GetComponent<Image>();
ClickItemGo = transform.Find("Root/ClickItem").gameObject;
FingerGo = transform.Find("Root/ClickItem/Finger").gameObject;
GuideTxt = transform.Find("Root/ClickItem/GuideTxt").GetComponent<Text>();
    }
}
