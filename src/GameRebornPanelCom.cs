/*
 * Binds the revive panel's title, video button, its labels and border, and the retry button by
 * fixed child paths in Awake. The prefab hierarchy must keep those names, or the lookups fail.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameRebornPanelCom : MonoBehaviour {
    public Text TitleLbTxt;
    public Button VideoBtn;
    public Text VideoRebornLbTxt;
    public Image BorderImg;
    public Button RetryBtn;

    void Awake() {
        TitleLbTxt = transform.Find("Root/VideoBtn/TitleLb").GetComponent<Text>();
VideoBtn = transform.Find("Root/VideoBtn").GetComponent<Button>();
VideoRebornLbTxt = transform.Find("Root/VideoBtn/VideoRebornLb").GetComponent<Text>();
BorderImg = transform.Find("Root/VideoBtn/BorderImg").GetComponent<Image>();
RetryBtn = transform.Find("Root/RetryBtn").GetComponent<Button>();
    }
}
