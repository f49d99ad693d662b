/*
 * Resolves the chest reward panel's widgets by fixed child paths under MiddleRoot when Awake runs.
 * Each reward type has its own child group, which ChestRewardShowPanel switches on. The collect
 * button is the node named PassBtn.
 */
using UnityEngine;
using UnityEngine.UI;
using PririTo;

public class ChestRewardShowPanelCom : MonoBehaviour {
    public Image MiddleRootImg;
    public Text TitleTxt;
    public Button WatchVideoBtn;
    public Button CollectBtn;
    public Text RewardNumTxt;
    public Image TimeImg;
    public GameObject RewardCoin;
    public Text RewardCoinText;
    public GameObject RewardLevelUp;
    public GameObject RewardNoAdWithTime;
    public Text RewardNoAdWithTimeText;
    public GameObject RewardNoAdWithoutTime;
    void Awake() {
		MiddleRootImg = transform.Find ("MiddleRoot").GetComponent<Image> ();
		TitleTxt = transform.Find ("MiddleRoot/TitleTxt").GetComponent<Text> ();
        WatchVideoBtn = transform.Find("MiddleRoot/WatchVideoBtn").GetComponent<Button>();
        CollectBtn = transform.Find("MiddleRoot/PassBtn").GetComponent<Button>();
		// RewardNumTxt and RewardCoinText come from the same node, so both fields refer to the
		// same Text, and writing either one changes the shown coin count.
		RewardNumTxt = transform.Find ("MiddleRoot/RewardCoin/RewardNumTxt").GetComponent<Text> ();
        TimeImg = transform.Find("MiddleRoot/RewardNoAdWithTime/Time").GetComponent<Image>();
		RewardCoin = transform.Find ("MiddleRoot/RewardCoin").gameObject;
        RewardCoinText = transform.Find("MiddleRoot/RewardCoin/RewardNumTxt").GetComponent<Text>();
		RewardLevelUp = transform.Find ("MiddleRoot/RewardLevelUp").gameObject;
        RewardNoAdWithTime = transform.Find("MiddleRoot/RewardNoAdWithTime").gameObject;
        // The Time node supplies both TimeImg and, through its child, the text showing the no-ad
        // duration.
        RewardNoAdWithTimeText = transform.Find("MiddleRoot/RewardNoAdWithTime/Time/Text").GetComponent<Text>();
		RewardNoAdWithoutTime = transform.Find ("MiddleRoot/RewardNoAdWithoutTime").gameObject;
    }
				

}
