/*
 * Finds the normal-mode info bar's widgets by child path in Awake, keeps them in public fields for
 * GameInfoPanel, and animates the coin text every frame. GameInfoPanel writes targetCoin; Update
 * moves currentCoin toward it and rewrites the text only while the two differ.
 */
using UnityEngine.UI;
using UnityEngine;

public class GameInfoPanelCom : MonoBehaviour {
	public Text CoinTxt;
	public Transform CoinBg;
	public UGUIEventTriggerCom TouchTrigger;
	public Text NoticeTxt;
	public UGUIProgressBarCom progressBar;
    public GameObject buffUICom;
	public GameObject bossContainer;
	public GameObject rewardContainer;
	public GameObject InfoArea;
	public Text CurChapterIdTxt;
	public Text PrevChapterIdTxt;
	public Text NextChapterIdTxt;

	public Transform Progress;
	public Text ProgressText;
	public Transform RewardTime;
	public Text RewardTimeText;
	public GameObject slideFingerGo;

	/// <summary>
	/// Set by GameInfoPanel.SetCoin; this is the value the counter moves toward.
	/// </summary>
	public long targetCoin;
	/// <summary>
	/// The number currently shown; it starts at 0.
	/// </summary>
	public long currentCoin;
	void Awake() {
		CoinTxt = this.transform.Find("TopRoot/CoinBG/CoinTxt").GetComponent<Text>();
		// A Transform, not a Text: GameInfoPanel scales it when the coin shakes.
		CoinBg = this.transform.Find("TopRoot/CoinBG/CoinBG");
		TouchTrigger = this.transform.Find("BottomRoot/TouchStartBtn").GetComponent<UGUIEventTriggerCom>();
		NoticeTxt = this.transform.Find("BottomRoot/TouchStartBtn/NoticeTxt").GetComponent<Text>();
		bossContainer = this.transform.Find("MiddleRoot/WarnningContainer").gameObject;
		rewardContainer = this.transform.Find("MiddleRoot/RewardContainer").gameObject;
		progressBar = this.transform.Find("TopRoot/SingleProgressBar").GetComponent<UGUIProgressBarCom>();
		buffUICom = this.transform.Find("MiddleRoot/BuffUICom").gameObject;
		
		CurChapterIdTxt=this.transform.Find("TopRoot/ChapterInfo/CurChapterIcon/CurChapterIdTxt").GetComponent<Text>();
		PrevChapterIdTxt=this.transform.Find("TopRoot/ChapterInfo/PrevChapterIcon/PrevChapterIdTxt").GetComponent<Text>();
		NextChapterIdTxt=this.transform.Find("TopRoot/ChapterInfo/NextChapterIcon/NextChapterIdTxt").GetComponent<Text>();
		
		Progress=this.transform.Find("TopRoot/Progress");
		ProgressText=this.transform.Find("TopRoot/Progress/ProgressText").GetComponent<Text>();
		RewardTime=this.transform.Find("TopRoot/RewardTime");
		RewardTimeText=this.transform.Find("TopRoot/RewardTime/RewardTimeText").GetComponent<Text>();
		slideFingerGo=this.transform.Find("BottomRoot/TouchStartBtn/Image").gameObject;
		InfoArea=this.transform.Find("TopRoot").gameObject;
	}
	
	
	void Update() {
		RefreshCoinNum();
	}
	
	private void RefreshCoinNum() {
		// Counting down works too: 100 to 0 goes 75, 57, 43, and so on. Integer division turns
		// gaps under 4 into 0, so the Sign term supplies the last steps of 1.
		if (targetCoin!=currentCoin) {
			
			// Moves a quarter of the gap each frame, at least 1, up or down. Example: 0 to 40 goes
			// 10, 17, 23, 27... and finishes with steps of 1.
			currentCoin+= (targetCoin-currentCoin)/4!=0?(targetCoin-currentCoin)/4 : System.Math.Sign(targetCoin-currentCoin);
			CoinTxt.text=PririTo.StringUtils.GetNumStr(currentCoin);
		}
	}

}
