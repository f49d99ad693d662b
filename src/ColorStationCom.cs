/*
 * Shows up to three coloured trigger zones. A collider tagged Plane that enters a zone takes its
 * colour on both the plane and its effect skin, and restarts the zone's tween. Init places one
 * zone per requested colour; Reset hides them and fades the backgrounds to the All colour.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class ColorStationCom : MonoBehaviour {

	#region Components
	public Collider2DTriggerCom red;
	public Collider2DTriggerCom yellow;
	public Collider2DTriggerCom blue;

	private DOTweenAnimation redTween;
	private DOTweenAnimation yellowTween;
	private DOTweenAnimation blueTween;
	#endregion

	#region Constants
	/// <summary>
	/// Init moves all three zones onto this layer.
	/// </summary>
	private const int GAME_LAYER = 9;
	#endregion

	#region Field
	public List<Transform> threePos;
	public List<Transform> twoPos;
	public List<Transform> onePos;

	public Image[] backgrounds;

	#endregion
	#region Impl
	private float scale;
	private bool canScale;
	#endregion

	void Awake () {
		red.OnTriggerEnter = this.OnEnterRedZone;
		yellow.OnTriggerEnter = this.OnEnterYellowZone;
		blue.OnTriggerEnter = this.OnEnterBlueZone;

		redTween = red.GetComponent<DOTweenAnimation>();
		yellowTween = yellow.GetComponent<DOTweenAnimation>();
		blueTween = blue.GetComponent<DOTweenAnimation>();
	}

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	#region OnTriggerEnter
	public void OnEnterRedZone (Collider2D cld) {
		if (cld.CompareTag("Plane")) {
			PlaneCom plane = cld.GetComponent<PlaneCom>();
			plane.SetColor(eColor.Red);
			plane.effCom.ChangeSkin(eColor.Red);
			redTween.DORestart();
		}
	}
	public void OnEnterYellowZone(Collider2D cld) {
		if (cld.CompareTag("Plane")) {
			PlaneCom plane = cld.GetComponent<PlaneCom>();
			plane.SetColor(eColor.Yellow);
			plane.effCom.ChangeSkin(eColor.Yellow);
			yellowTween.DORestart();
		}
	}
	public void OnEnterBlueZone(Collider2D cld) {
		if (cld.CompareTag("Plane")) {
			PlaneCom plane = cld.GetComponent<PlaneCom>();
			plane.SetColor(eColor.Blue);
			plane.effCom.ChangeSkin(eColor.Blue);
			blueTween.DORestart();
		}
	}
	#endregion OnTriggerEnter
	#region Process
	public void Init(List<eColor> colors, Vector3 localPos) {
		red.gameObject.layer = GAME_LAYER;
		yellow.gameObject.layer = GAME_LAYER;
		blue.gameObject.layer = GAME_LAYER;

		red.transform.parent.gameObject.SetActive(false);
		yellow.transform.parent.gameObject.SetActive(false);
		blue.transform.parent.gameObject.SetActive(false);

		// Three colours use threePos, two use twoPos and any other count uses onePos, so the
		// colour at index i goes to slot i. Every colour must be Blue, Red or Yellow, since any
		// other leaves col null and the next line throws.
		List<Transform> t = colors.Count == 3 ? threePos : (colors.Count == 2 ? twoPos : onePos);
		for (int i = 0; i < colors.Count; i++) {
			Collider2DTriggerCom col = null;
			switch (colors[i]) {
                case eColor.Blue:
                    col = blue;
                    break;
				case eColor.Red:
					col = red;
					break;
				case eColor.Yellow:
					col = yellow;
					break;
				default:
					break;
			}
			col.transform.parent.position = t[i].position;
			col.transform.parent.gameObject.SetActive(true);
		}
		this.transform.localPosition = localPos;

	}
	public void Reset() {
		ChangeBackgroundColor(eColor.All);
		red.transform.parent.gameObject.SetActive(false);
		yellow.transform.parent.gameObject.SetActive(false);
		blue.transform.parent.gameObject.SetActive(false);
	}
	public void ChangeBackgroundColor(eColor c) {
		Color color = GameStatic.GetColor(c);
		for (int i = 0; i < backgrounds.Length; i++) {
			// Each background fades to the new colour over one second.
			backgrounds[i].DOColor(color, 1);
		}
	}
	#endregion Process
}
