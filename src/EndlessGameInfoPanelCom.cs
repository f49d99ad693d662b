/*
 * Finds the endless info bar's widgets by child path in Awake and keeps them in public fields for
 * EndlessGameInfoPanel to read; a missing path throws at that point.
 */
using UnityEngine.UI;
using UnityEngine;

public class EndlessGameInfoPanelCom : MonoBehaviour {
	public Image BGImg;
	public UGUIEventTriggerCom TouchStartBtnImg;
	public Text WeightTxt;
	public Text CoinTxt;
	public Text NoticeTxt;
	public Text WarnningTxt;
    public GameObject buffUICom;
	public GameObject endlessContainer;
	public Text highestScoreTxt;
	public GameObject InfoArea;
	void Awake() {
		BGImg = this.transform.Find("TopRoot/BG").GetComponent<Image>();
		TouchStartBtnImg = this.transform.Find("BottomRoot/TouchStartBtn").GetComponent<UGUIEventTriggerCom>();
		WeightTxt = this.transform.Find("TopRoot/BG/WeightTxt").GetComponent<Text>();
		CoinTxt = this.transform.Find("TopRoot/CoinBG/CoinTxt").GetComponent<Text>();
		NoticeTxt = this.transform.Find("BottomRoot/TouchStartBtn/NoticeTxt").GetComponent<Text>();
		// Lives inside EndlessContainer, the object ShowWarnningTip turns on and off.
		WarnningTxt = this.transform.Find("MiddleRoot/EndlessContainer/WarnningTxt").GetComponent<Text>();
		buffUICom = this.transform.Find("MiddleRoot/BuffUICom").gameObject;
		endlessContainer = this.transform.Find("MiddleRoot/EndlessContainer").gameObject;
		highestScoreTxt = this.transform.Find("TopRoot/HighestScore/HighestScoreText").GetComponent<Text>();
		// The whole top bar, returned by GetInfoArea.
		InfoArea = this.transform.Find("TopRoot").gameObject;
	}
	
}
