/*
 * Finds the play field's layers, the RightTop anchor, the background image and its star child by
 * path in Awake; GamePanel reads them through its layer getters and its screen-bound code.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePanelCom : MonoBehaviour {
	public Transform bulletLyr;//子弹层
	public Transform objectLyr;//对象层
	public Transform effectLyr;//特效层
	public Transform eventLyr;//事件触发层
	/// <summary>
	/// Its position, converted into the object layer, gives GamePanel's screen half-extents.
	/// </summary>
	public Transform rTAnchor;//右上角的位置
	public Image bg;
	public Transform starBg;
	public ColorStationCom colorStation;
	void Awake() {
		rTAnchor=this.transform.Find("RightTop");
		bulletLyr=this.transform.Find("MiddleRoot/BulletLayer").GetComponent<Transform>();
		objectLyr=this.transform.Find("MiddleRoot/ObjectsLayer").GetComponent<Transform>();
		effectLyr=this.transform.Find("MiddleRoot/EffectLayer").GetComponent<Transform>();
		eventLyr=this.transform.Find("MiddleRoot/EventLayer").GetComponent<Transform>();
		colorStation=this.transform.Find("MiddleRoot/BuildingLayer/ColorStation").GetComponent<ColorStationCom>();
		bg=transform.transform.Find("Bg").GetComponent<Image>();
		starBg=this.transform.Find("Bg/StarBg").transform;
	}
}
