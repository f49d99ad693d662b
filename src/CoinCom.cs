/*
 * A pooled coin that flies out with a preset velocity and slows while touching colliders. It is
 * collected when it touches an object tagged Plane or moves past ±360 horizontally. ShowCoin
 * schedules a fade at 5 s and a return to CoinFactory at 7 s. UnSpawn resets velocity, the fade
 * and the callback, and cancels both timers so a reused coin starts fresh.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinCom : MonoBehaviour
{
	public Vector3 velocity;
	public int gold;
	public Rigidbody2D rig;
	private bool startBlast = true;
	public System.Action<int> reciveGoldCb;
	DOTweenAnimation[] tweens;
	private Image img;
	private bool startReduceSpeed;
	private void Awake()
	{
		rig = this.GetComponent<Rigidbody2D>();
		tweens = transform.GetComponentsInChildren<DOTweenAnimation>();
		img = GetComponentInChildren<Image>();
	}
	private void Start()
	{
	}
	private void OnEnable()
	{

	}
	public void ShowCoin()
	{
		if (rig != null)
		{
			rig.velocity = velocity;
			SupportBehavior.inst.AddCbAfter(5, HideCoinAnim);
			SupportBehavior.inst.AddCbAfter(7, UnSpawn);
		}
	}
	private void HideCoinAnim()
	{
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].DOPlay();
		}
	}
	private void KillCoinAnim()
	{
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].DOKill();
		}
	}
	private void ResetCoinAnim()
	{
		for (int i = 0; i < tweens.Length; i++)
		{
			tweens[i].DOPause();
		}
		Color color = img.color;
		color.a = 1;
		img.color = color;
	}
	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.CompareTag("Plane"))
		{
			ReciveCoin();
		}
	}
	public void Update()
	{
		if (transform.localPosition.x < -360 || transform.localPosition.x > 360)
		{
			ReciveCoin();
		}
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		startReduceSpeed = true;
		startBlast = false;
	}

	private void OnCollisionStay2D(Collision2D collision)
	{
		Vector3 velocity = rig.velocity;
		if (Mathf.Abs(velocity.x) >= 0.01f)
		{
			// Each contact step removes 5% of the horizontal speed until it drops below 0.01; for
			// example, 2 becomes 1.9.
			velocity.x = Mathf.Lerp(velocity.x, 0, 0.05f);
			rig.velocity = velocity;
		}
	}
	public void ReciveCoin()
	{
		ShowRewardCoinEff();
		if (reciveGoldCb != null)
		{
			// The gold value is passed on before UnSpawn clears the callback.
			reciveGoldCb(gold);
		}
		UnSpawn();
	}
	private void UnSpawn()
	{
		startReduceSpeed = false;
		startBlast = false;
		rig.velocity = Vector3.zero;
		reciveGoldCb = null;
		CoinFactory.UnSpawn(transform, false);
		// Pauses the fade tweens and restores the image alpha to 1 so the next spawn starts fully
		// visible.
		ResetCoinAnim();
		// The null check lets UnSpawn run even when no SupportBehavior instance exists.
		if (SupportBehavior.inst != null)
		{
			SupportBehavior.inst.RemoveCb(HideCoinAnim);
			SupportBehavior.inst.RemoveCb(UnSpawn);
		}
	}
	void ShowRewardCoinEff()
	{

	}

	private void OnDestroy()
	{
		rig = null;
		reciveGoldCb = null;
		KillCoinAnim();
		if (SupportBehavior.inst != null)
		{
			SupportBehavior.inst.RemoveCb(HideCoinAnim);
			SupportBehavior.inst.RemoveCb(UnSpawn);
		}
	}
}
