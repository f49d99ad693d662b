/*
 * Slot-style reel of text rows that scroll upward under a speed state machine. SetRandOptions
 * loads the options and starts speeding up, and Select picks the result. Each frame MoveTxt moves
 * every row and sends any row that rises above one row height back to the bottom with new text,
 * counting each such crossing in currentId. RefreshSpeed changes speed at most once per new
 * currentId, moving through Start, WaitToStop, ReadyToStop, StartToStop and Stop. The callback
 * fires when speed reaches 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RollNumCom : MonoBehaviour {

	public GameObject prefab;

	public List<GameObject> textObjs = new List<GameObject>();

	public List<Percentage> percents = new List<Percentage>();

	//滚动状态
	public eRollNumState currentState;
	//滚动最大速度
	public const float MAX_ROLL_SPEED = 800;
	//一个数字的高度，如果更改prefab需要更改此值！
	public const float NUM_HEIGHT = 50;

	public float num_height;

	//停止时的对象下标，由2-（textObjs.Count-1）
	public const int STOP_ID = 3;

	public float countedDecelerate;

	//滚动结束后回调
	public System.Action<string> onSelectCb;

	int lastChangeSpeedId = -1;

	//当前滚动速度
	public float currentSpeed;
	//当前滚动距离
	public float currentLength;

	//停止颜色的对象下标
	public int selectedId;
	//当前滚动下标
	public int currentId;

	//选择中的字符
	public string selectedTxt = "";

	void Awake()
	{
		currentState = eRollNumState.Wait;
		// CeilToInt gives 267, the speed change applied per crossing both when speeding up and
		// when slowing down.
		countedDecelerate = Mathf.CeilToInt(266.66666f);
		// Rows are spaced by this measured height, not by NUM_HEIGHT.
		num_height = prefab.GetComponent<RectTransform>().rect.size.y;
	}

	//初始2个Obj
	public void InitObjs()
	{
		for (int i = 0; i < 2; i++)
		{
			GameObject obj = GameObject.Instantiate(prefab);
			obj.SetActive(true);
			textObjs.Add(obj);
			// Two rows at -h and 0; with the two-height wrap in MoveTxt they make up one cycle.
			ResetObj(obj, GetRandTxt(), -num_height + (i * num_height));
		}
	}

	public void SetRandOptions(Dictionary<string, float> dic)
	{
		percents.Clear();
		foreach (var key in dic.Keys)
		{
			var p = new Percentage();
			p.txt = key;
			p.percent = dic[key];
			percents.Add(p);
		}

		// Setting options also starts the spin, and each call adds two more rows. A new spin waits
		// for its own Select and may speed up again at once.
		canFinish = false;
		lastChangeSpeedId = -1;
		currentState = eRollNumState.Start;
		InitObjs();
	}

	bool canFinish = false;

	//开始选择并滚动
	public void Select(System.Action<string> cb, string txt = "")
	{
		canFinish = true;
		// A null or empty txt draws a result from summed weights per text, as in GetRandStr.
		selectedTxt = string.IsNullOrEmpty(txt) ? GetRandStr() : txt;
		onSelectCb = cb;
	}

	string GetRandStr()
	{
		var c = new Dictionary<object, float>();
		for (int i = 0; i < percents.Count; i++)
		{
			if (c.ContainsKey(percents[i].txt))
				c[percents[i].txt] += percents[i].percent;
			else
				c.Add(percents[i].txt, percents[i].percent);
		}
		return (string)RandomUtils.GetRand(c);
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		MoveTxt();
	}

	string GetRandTxt()
	{
		// Filler text is drawn uniformly; percent is ignored here.
		return percents[UnityEngine.Random.Range(0, percents.Count)].txt;
	}

	//移动和状态控制
	void MoveTxt()
	{
		//计算滚动距离
		currentLength += currentSpeed * Time.unscaledDeltaTime;

		for (int i = textObjs.Count - 1; i > -1; i--)
		{
			// Rows move by unscaled time, so the reel spins while Time.timeScale is 0.
			var t = Time.unscaledDeltaTime == 0 ? Time.deltaTime : Time.unscaledDeltaTime;
			//移动
			textObjs[i].transform.localPosition += new Vector3(0, currentSpeed, 0) * t;
			var pos = textObjs[i].transform.localPosition;
			// Wrapping by two heights keeps each row inside the two-row cycle even after a long
			// frame.
			while (pos.y > num_height * 1.5f)
				pos.y -= num_height * 2;
			textObjs[i].transform.localPosition = pos;

			//循环新的
			if (textObjs[i].transform.localPosition.y > num_height)
			{
				// A row above h is recycled at once, e.g. with h = 50 a row at 51 moves to -49.
				currentId++;
				float tmpPos = textObjs[i].transform.localPosition.y;
				// The target is three crossings ahead. Speed drops from 800 to 533 at this
				// crossing. At the next crossing it drops to 266 and the selected text goes onto
				// the recycled row. At the one after, speed reaches 0 while the selected row sits
				// just above 0.
				if (currentState == eRollNumState.ReadyToStop)
				{
					//决定停止的下标，应该是当前下标+2
					selectedId = currentId + STOP_ID;
					currentState = eRollNumState.StartToStop;
				}

				if (currentId == selectedId - 2 && currentState == eRollNumState.StartToStop)
				{
					ResetObj(textObjs[i], selectedTxt, tmpPos - (num_height * 2));
				}
				else if (currentState == eRollNumState.Stop)
				{
					ResetObj(textObjs[i], selectedTxt, -num_height * i * 2);
				}
				else
				{
					//其余状态则一直刷新随机值
					ResetObj(textObjs[i], GetRandTxt(), tmpPos - (num_height * 2));
				}
			}
		}

		RefreshSpeed();
	}

	//刷新速度
	void RefreshSpeed()
	{
		if (currentId != lastChangeSpeedId)
		{
			switch (currentState)
			{
				case eRollNumState.Start:
					lastChangeSpeedId = currentId;
					// From 0, speed goes 267, 534, then 801 clamped to 800 on the third change,
					// which switches to WaitToStop; the first change happens on the first frame
					// because lastChangeSpeedId starts at -1.
					currentSpeed = Mathf.Clamp(currentSpeed + countedDecelerate, 0, MAX_ROLL_SPEED);
					if (currentSpeed == MAX_ROLL_SPEED)
						currentState = eRollNumState.WaitToStop;
					break;
				case eRollNumState.WaitToStop:
					// lastChangeSpeedId is not updated here, so after the next crossing this is
					// checked every frame until Select has been called.
					if(canFinish)
						currentState = eRollNumState.ReadyToStop;
					break;
				case eRollNumState.StartToStop:
					lastChangeSpeedId = currentId;
					// Clamping at 0 turns 266 - 267 into exactly 0, so the equality test below is
					// met.
					currentSpeed = Mathf.Clamp(currentSpeed - countedDecelerate, 0, MAX_ROLL_SPEED);
                    if (currentSpeed == 0)
                    {
                        currentState = eRollNumState.Stop;
                        if(onSelectCb != null)
                            onSelectCb(selectedTxt);
                    }
					break;
			}
		}
	}

	void ResetObj(GameObject obj, string txt, float ypos)
	{
		// Each row needs a child named TextNum that has a Text component.
		obj.transform.Find("TextNum").GetComponent<Text>().text = txt;
		// Reparenting can change local scale, so scale is reset to one and the position is set
		// afterward in the parent's space.
		obj.transform.SetParent(prefab.transform.parent);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = new Vector3(0, ypos, 0);
	}
}
