/*
 * Tutorial overlay that shows an animated hand. Init registers the panel with the UI manager's
 * mask, which Close removes before closing. Init also forwards click, pointer-down and pointer-up
 * events to the optional onClick, onClickDown and onClickUp actions.
 */
using System;
using PririTo;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class TutorialHandPanel : UIObject
{
	public TutorialHandPanelCom m_panel;
	public Action onClick =null;
	public Action onClickDown =null;
	public Action onClickUp =null;
	public override void Init()
	{
		base.Init();
		Mgr.uiMgr.AddMask (this);

		m_panel = m_go.GetComponent<TutorialHandPanelCom> ();
		m_panel.evtTrigger.onPointerClick = OnClick;
		m_panel.evtTrigger.onPointerDown = OnPointerDown;
		m_panel.evtTrigger.onPointerUp = OnPointerUp;
	}

	public override void Close()
	{
		Mgr.uiMgr.CloseMask (this);
		base.Close();
	}

	public void WaveFromTo(Vector3 p1, Vector3 p2,LoopType loopType)
	{
		m_panel.handContainer.transform.localPosition = p1;
		// Jumps to p1, then tweens to p2 over 2 seconds, looping forever (-1).
		m_panel.handContainer.transform.DOLocalMove (p2, 2f).SetLoops (-1, loopType);
	}

	public void Click(Vector3 pos)
	{
		m_panel.handContainer.transform.localPosition = pos;
		// Pulses the scale to 1.5 and back each second, endlessly.
		m_panel.handContainer.transform.DOScale (1.5f, 1f).SetLoops (-1, LoopType.Yoyo);
	}

	public Vector3 GetHandPos()
	{
		return m_panel.handContainer.localPosition;
	}
		
	private void OnClick()
	{
		if (onClick != null)
			onClick ();
	}

	private void OnPointerDown()
	{
		if (onClickDown != null)
			onClickDown ();
	}

	private void OnPointerUp()
	{
		if (onClickUp!=null)
			onClickUp ();
	}
}
