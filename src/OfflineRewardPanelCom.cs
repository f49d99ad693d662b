/*
 * Binds the offline reward widgets by child path in Awake. The collect button sits at the PassBtn
 * path, and the multiplier and multiplied-coin texts sit inside the video button.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflineRewardPanelCom : MonoBehaviour {
    public Button CollectBtn;
    public Button WatchVideoBtn;
    public Text RewardNumTxt;
    public Transform RewardImage;
    public Text MutiNumTxt;
    public Text WatchVideoCoinTxt;
    
    void Awake() {
        CollectBtn = transform.Find("MiddleRoot/PassBtn").GetComponent<Button>();
WatchVideoBtn = transform.Find("MiddleRoot/WatchVideoBtn").GetComponent<Button>();
RewardNumTxt = transform.Find("MiddleRoot/Reward/RewardNumTxt").GetComponent<Text>();
RewardImage = transform.Find("MiddleRoot/Reward/RewardImg");
WatchVideoCoinTxt = transform.Find("MiddleRoot/WatchVideoBtn/CoinTxt").GetComponent<Text>();
MutiNumTxt = transform.Find("MiddleRoot/WatchVideoBtn/MutiBG/MutiTxt").GetComponent<Text>();
    }
}
