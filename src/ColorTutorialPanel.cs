/*
 * Shows the color tutorial pages and controls game pause. Init sets the game time scale to 0. Each
 * numbered step hides everything, pauses, and shows its page with the shared OtherStuff group that
 * holds the OK button. Pressing OK resumes and calls onClickCloseCb, but closing the panel is left
 * to the caller. Close also resumes, so the game is not left paused.
 */
using PririTo;
using UnityEngine;
using UnityEngine.UI;

public class ColorTutorialPanel : UIObject {
    public ColorTutorialPanelCom m_panel;

    public System.Action onClickCloseCb;

    public override void Init () {
        base.Init ();
        m_panel = m_go.GetComponent<ColorTutorialPanelCom> ();
        m_panel.continueBtn.onClick.AddListener (OnClickContinue);
        TimeScaleStatic.inst.SetGameTimeScale (0);
    }

    /// <summary>
    /// Each Show method calls this first so only one page is visible at a time.
    /// </summary>
    public void HideAll(){
         m_panel.tutorial1.SetActive (false);
        m_panel.tutorial2.SetActive (false);
        m_panel.tutorial3.SetActive (false);
        m_panel.otherStuffGo.SetActive (false);
        m_panel.handTutorialGo.SetActive (false);
    }

    /// <summary>
    /// Reachable only while OtherStuff is shown, which means after a numbered step, since the OK
    /// button lives in that group.
    /// </summary>
    public void OnClickContinue () {
        Mgr.audioMgr.PlayClick ();
        TimeScaleStatic.ResumeGame ();
        if (onClickCloseCb != null) {
            onClickCloseCb ();
        }
        // back to game;
    }

    public void ShowTutorial1(){
        HideAll ();
        TimeScaleStatic.PauseGame ();
        m_panel.otherStuffGo.SetActive (true);
        m_panel.tutorial1.SetActive (true);
    }

    public void ShowTutorial2(){
        HideAll ();
        TimeScaleStatic.PauseGame ();
        m_panel.otherStuffGo.SetActive (true);
        m_panel.tutorial2.SetActive (true);
    }

    public void ShowTutorial3(){
        HideAll ();
        TimeScaleStatic.PauseGame ();
        m_panel.otherStuffGo.SetActive (true);
        m_panel.tutorial3.SetActive (true);
    }

    /// <summary>
    /// Unlike the numbered steps, the hand hint hides the OK button, so it lets the game run on.
    /// </summary>
    public void ShowHandTutorial(){
        HideAll();
        TimeScaleStatic.ResumeGame();
        m_panel.handTutorialGo.SetActive(true);
    }

    public override void Close () {
        m_panel.continueBtn.onClick.RemoveListener (OnClickContinue);
        TimeScaleStatic.ResumeGame ();
        base.Close ();
    }
}
