/*
 * Draws one day cell of the sign-in grid. Init clears the backgrounds, fills in the day label and
 * reward, then picks one background and one coin icon from the signed and today flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignItemCom : MonoBehaviour {
    public GameObject alreadyBG;
    public GameObject todayBG;
    public GameObject futureBG;
    public GameObject smallCoinActive;
    public GameObject middleCoinActive;
    public GameObject bigCoinActive;
    public GameObject smallCoinUnactive;
    public GameObject middleCoinUnactive;
    public GameObject bigCoinUnactive;
    public Text coinNumTxt;
    public Text dayTxt;

    void SetAllBGInactive() {
        alreadyBG.SetActive(false);
        todayBG.SetActive(false);
        futureBG.SetActive(false);
    }

    /// <summary>
    /// The day label is the localized "Day" string plus a two-digit number, e.g. day 7 shows "07".
    /// </summary>
    public void Init(int dayNum, int reward, bool hasSigned, bool isToday) {
        SetAllBGInactive();
        dayTxt.text = Mgr.localizationMgr.GetStr("Day") + dayNum.ToString("00");
        coinNumTxt.text = reward.ToString();
        SetHasSigned(hasSigned);
        // Must run after SetHasSigned: for today's unsigned cell it replaces the future background
        // with the today background.
        SetToday(isToday, hasSigned);

        SetIcon(reward, hasSigned);
    }

    void SetIcon(int reward, bool hasSigned) {
        smallCoinActive.SetActive(false);
        middleCoinActive.SetActive(false);
        bigCoinActive.SetActive(false);

        smallCoinUnactive.SetActive(false);
        middleCoinUnactive.SetActive(false);
        bigCoinUnactive.SetActive(false);

        // Icon size follows the reward: under 1000 small, under 2000 middle, otherwise big. Signed
        // cells use the unactive variant, so 1600 unsigned shows the active middle coin.
        if(reward < 1000) {
            (hasSigned ? smallCoinUnactive : smallCoinActive).SetActive(true);
        }
        else if(reward < 2000) {
            (hasSigned ? middleCoinUnactive : middleCoinActive).SetActive(true);
        }
        else {
            (hasSigned ? bigCoinUnactive : bigCoinActive).SetActive(true);
        }
            
    }

    void SetHasSigned(bool flag) {
        alreadyBG.SetActive(flag);
        futureBG.SetActive(!flag);
    }

    void SetToday(bool flag, bool hasSign) {
        if(flag && !hasSign) {
            todayBG.SetActive(true);
            alreadyBG.SetActive(false);
            futureBG.SetActive(false);
        }
    }
}
