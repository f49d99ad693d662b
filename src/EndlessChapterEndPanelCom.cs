/*
 * Looks up, once in Awake, the widgets of an endless-mode end panel by their child paths and
 * stores them in public fields, so any value set in the Inspector is replaced. The widgets sit
 * under two sibling groups: CanGetCoinGroup, with reward, pass and watch-video elements, and
 * CannotGetCoinGroup, with score, highest score and its own pass button.
 */
using UnityEngine.UI;
using UnityEngine;

public class EndlessChapterEndPanelCom : MonoBehaviour {
	public Image MiddleRootImg;
	public Text TitleTxt;
	public Button PassBtn;
	public Button WatchVideoBtn;
	public Text RewardNumTxt;
	public Image BGImg;
	public Text TextNumTxt;
	public GameObject CanGetCoinGroup;
	public GameObject CannotGetCoinGroup;
	public Text HighestScoreText;
	public Text ScoreText;
	public Button CannotGetCoinBtn;
	public Text CanGetCoinScoreText;
	public Text MutiNumTxt;
	public Text WatchVideoCoinTxt;
	/// <summary>
	/// Each path must exist under this transform; Find returns null for a missing child, and the
	/// GetComponent call after it then throws.
	/// </summary>
	void Awake() {
		//通关的
		MiddleRootImg = this.transform.Find("CanGetCoinGroup/MiddleRoot").GetComponent<Image>();
		TitleTxt = this.transform.Find("CanGetCoinGroup/MiddleRoot/TitleTxt").GetComponent<Text>();
		PassBtn = this.transform.Find("CanGetCoinGroup/MiddleRoot/PassBtn").GetComponent<Button>();
		WatchVideoBtn = this.transform.Find("CanGetCoinGroup/MiddleRoot/WatchVideoBtn").GetComponent<Button>();
		RewardNumTxt = this.transform.Find("CanGetCoinGroup/MiddleRoot/Reward/RewardNumTxt").GetComponent<Text>();
		BGImg = this.transform.Find("CanGetCoinGroup/MiddleRoot/WatchVideoBtn/Reward/BGImg").GetComponent<Image>();
		TextNumTxt = this.transform.Find("CanGetCoinGroup/MiddleRoot/WatchVideoBtn/Reward/BGImg/TextShadow/TextNum").GetComponent<Text>();
		CanGetCoinGroup = this.transform.Find("CanGetCoinGroup").gameObject;
		CannotGetCoinGroup = this.transform.Find("CannotGetCoinGroup").gameObject;
		HighestScoreText = this.transform.Find("CannotGetCoinGroup/MiddleRoot/HighestScore/HighestScoreText").GetComponent<Text>();
		ScoreText = this.transform.Find("CannotGetCoinGroup/MiddleRoot/Score/ScoreText").GetComponent<Text>();
		// Not the same button as PassBtn: this one sits under CannotGetCoinGroup.
		CannotGetCoinBtn = this.transform.Find("CannotGetCoinGroup/MiddleRoot/PassBtn").GetComponent<Button>();
		CanGetCoinScoreText = this.transform.Find("CanGetCoinGroup/MiddleRoot/ScoreText/ScoreText").GetComponent<Text>();
		MutiNumTxt = this.transform.Find("CanGetCoinGroup/MiddleRoot/WatchVideoBtn/MutiBG/MutiTxt").GetComponent<Text>();
		WatchVideoCoinTxt = this.transform.Find("CanGetCoinGroup/MiddleRoot/WatchVideoBtn/CoinTxt").GetComponent<Text>();
	}
	
}
