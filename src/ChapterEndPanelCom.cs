/*
 * Looks up the chapter end screen's widgets by fixed child paths in Awake, so ChapterEndPanel can
 * use them as soon as its Init fetches this component. The buttons, their reward and multiplier
 * texts, and the win and fail headers all sit under MiddleRoot/MiddleRoot/MiddleRoot. A renamed or
 * moved node makes Find return null, and the GetComponent after it then throws.
 */
using UnityEngine;
using UnityEngine.UI;
using PririTo;

public class ChapterEndPanelCom : MonoBehaviour {
    public Text TitleTxt;
    public Button PassBtn;
    public Button WatchVideoBtn;
	public Text RewardNumTxt;
	public Text TextNumTxt;
    public Image VideoImg;
	public Transform Up;
	public Transform MiddleRoot;
    /// <summary>
    /// Stored as Transforms; ChapterEndPanel.ChangeTitle activates one of them depending on isWin.
    /// </summary>
    public Transform WinImg;
    public Transform FailImg;
	public Text MutiNumTxt;
	public Text WatchVideoCoinTxt;

	void Awake() {
		TitleTxt = transform.Find ("MiddleRoot/MiddleRoot/MiddleRoot/TitleTxt").GetComponent<Text> ();
		PassBtn = transform.Find ("MiddleRoot/MiddleRoot/MiddleRoot/PassBtn").GetComponent<Button> ();
		WatchVideoBtn = transform.Find ("MiddleRoot/MiddleRoot/MiddleRoot/WatchVideoBtn").GetComponent<Button> ();
		RewardNumTxt = transform.Find ("MiddleRoot/MiddleRoot/MiddleRoot/PassBtn/RewardNumTxt").GetComponent<Text> ();
		TextNumTxt = transform.Find ("MiddleRoot/MiddleRoot/MiddleRoot/WatchVideoBtn/Reward/BGImg/TextShadow/TextNum").GetComponent<Text> ();
		VideoImg = transform.Find ("MiddleRoot/MiddleRoot/MiddleRoot/WatchVideoBtn/VideoImg").GetComponent<Image> ();
		Up = transform.Find ("Up");
		MiddleRoot = transform.Find ("MiddleRoot/MiddleRoot");
        WinImg = transform.Find("MiddleRoot/MiddleRoot/MiddleRoot/WinImg");
        FailImg = transform.Find("MiddleRoot/MiddleRoot/MiddleRoot/FailImg");
		WatchVideoCoinTxt = transform.Find ("MiddleRoot/MiddleRoot/MiddleRoot/WatchVideoBtn/CoinTxt").GetComponent<Text> ();
		MutiNumTxt = transform.Find ("MiddleRoot/MiddleRoot/MiddleRoot/WatchVideoBtn/MutiBG/MutiTxt").GetComponent<Text> ();
	}
}
