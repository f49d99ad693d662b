/*
 * Binds the sign-in panel's grid, buttons and day-cell template by child path in Awake. The
 * template sits inside the grid, and SignupPanel clones it once for each day.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignupPanelCom : MonoBehaviour {
    public LayoutGroup GridLygp;
    public Button DoubleBtn;
    public Button CollectBtn;
    public Button CancelBtn;
    public SignItemCom signPrefab;

    void Awake() {
        GridLygp = transform.Find("Center/Grid").GetComponent<LayoutGroup>();
        DoubleBtn = transform.Find("Btns/BottomGrid/DoubleBtn").GetComponent<Button>();
        CollectBtn = transform.Find("Btns/BottomGrid/CollectBtn").GetComponent<Button>();
        CancelBtn = transform.Find("Btns/CancelBtn").GetComponent<Button>();
        signPrefab = transform.Find("Center/Grid/SignItem").GetComponent<SignItemCom>();
    }
}
