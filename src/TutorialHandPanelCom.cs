/*
 * On Awake, finds the hand image, its container and the event layer by child path, so the prefab
 * hierarchy must keep these names.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialHandPanelCom : MonoBehaviour
{
	public Image HandImg;
	public Transform handContainer;
	public UGUIEventTriggerCom evtTrigger;

	void Awake()
	{
		HandImg = transform.Find ("Container/HandContainer/HandImg").GetComponent<Image> ();
		handContainer = transform.Find ("Container/HandContainer");

		evtTrigger = transform.Find ("EvtLayer").GetComponent<UGUIEventTriggerCom>();
	}
}
