/*
 * Finds the tutorial pages, the hand hint and the shared OtherStuff group by child name in Awake.
 * The OK button lives inside OtherStuff, so hiding that group hides the button too.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorTutorialPanelCom : MonoBehaviour{
    public Button continueBtn;
    public GameObject tutorial1;
    public GameObject tutorial2;
    public GameObject tutorial3;
    public GameObject handTutorialGo;
    public GameObject otherStuffGo;

    void Awake () {
        continueBtn = transform.Find ("OtherStuff/OKBtn").GetComponent<Button> ();
        otherStuffGo = transform.Find ("OtherStuff").gameObject;
        tutorial1 = transform.Find ("Tutorial1").gameObject;
        tutorial2 = transform.Find ("Tutorial2").gameObject;
        tutorial3 = transform.Find ("Tutorial3").gameObject;
        handTutorialGo = transform.Find ("HandTutorial").gameObject;
    }
}
