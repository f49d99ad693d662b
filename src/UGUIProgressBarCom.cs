/*
 * Two progress bars. UGUIProgressBarCom resizes the fg image along one axis. Start caches its full
 * size and pins it to the start edge, and SetProgress clamps and stores the target. Update then
 * eases the size toward the target each frame by the fraction smooth, snapping the rest once
 * within 0.01. UGUIProgressFillBarCom sets an Image's fillAmount instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUIProgressBarCom : MonoBehaviour {

	public float smooth;
	public Image fg;
	public Image bg;

	public float fgHeight;
	public float fgWidth;
	public float targetProgress;

	public eProgressDirection directionType;

	// Use this for initialization
	void Start () 
	{
		InitBG ();
		InitFG ();
	}

	private void InitBG()
	{
		// Values set in the Inspector are kept; only 0 means take the size from the rect.
		if (fgWidth==0f)
			fgWidth = fg.rectTransform.rect.width;
		if (fgHeight==0f)
			fgHeight = fg.rectTransform.rect.height;
	}

	private void InitFG()
	{
		Vector3 pos = fg.rectTransform.localPosition;
		if (directionType == eProgressDirection.Horizontal_LeftToRight)
		{
			// The pivot sits on the start edge so only the far edge moves as the size changes, and
			// the position puts that edge half the full size from the centre.
			fg.rectTransform.pivot = new Vector2 (0f,0.5f);
			fg.rectTransform.localPosition = new Vector3 (-fgWidth/2f,pos.y,pos.z);
		}
		else if (directionType == eProgressDirection.Horizontal_RightToLeft)
		{
			fg.rectTransform.pivot = new Vector2 (1f,0.5f);
			fg.rectTransform.localPosition = new Vector3 (fgWidth/2f,pos.y,pos.z);
		}
		else if (directionType == eProgressDirection.Vertical_BottomToTop)
		{
			fg.rectTransform.pivot = new Vector2 (0.5f,0f);
			fg.rectTransform.localPosition = new Vector3 (pos.x,-fgHeight/2f,pos.z);
		}
		else if (directionType == eProgressDirection.Vertical_TopToBottom)
		{
			fg.rectTransform.pivot = new Vector2 (0.5f,1f);
			fg.rectTransform.localPosition = new Vector3 (pos.x,fgHeight/2f,pos.z);
		}
	}

	public void SetProgress(float v)
	{
		targetProgress = Mathf.Clamp (v, 0f, 1f);
		
		// With smooth at 0 the size snaps at once, because Update's Lerp would leave a larger gap
		// unchanged.
		if (smooth == 0f) {
			Vector2 size = fg.rectTransform.sizeDelta;
			
			if (directionType == eProgressDirection.Horizontal_RightToLeft || directionType == eProgressDirection.Horizontal_LeftToRight)
				fg.rectTransform.sizeDelta = new Vector2 (fgWidth * targetProgress, size.y);
			else if (directionType == eProgressDirection.Vertical_BottomToTop || directionType == eProgressDirection.Vertical_TopToBottom)
				fg.rectTransform.sizeDelta = new Vector2 (size.x, fgHeight * targetProgress);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		float process = 0;
		if (directionType == eProgressDirection.Horizontal_RightToLeft || directionType == eProgressDirection.Horizontal_LeftToRight)
			process = fg.rectTransform.rect.width / fgWidth;
		else
			process = fg.rectTransform.rect.height / fgHeight;

		if (process != targetProgress)
		{
			Vector2 size = fg.rectTransform.sizeDelta;
			if (Mathf.Abs (process - targetProgress) < 0.01f)
			{
				if (directionType == eProgressDirection.Horizontal_RightToLeft || directionType == eProgressDirection.Horizontal_LeftToRight)
					size.x = fgWidth * targetProgress;
				else
					size.y = fgHeight * targetProgress;
			}
			else 
			{
				if (directionType == eProgressDirection.Horizontal_RightToLeft || directionType == eProgressDirection.Horizontal_LeftToRight)
					size.x = Mathf.Lerp (size.x, fgWidth * targetProgress, smooth);
				else
					size.y = Mathf.Lerp (size.y, fgHeight * targetProgress, smooth);
			}
			fg.rectTransform.sizeDelta = size;
		}
	}
}

public class UGUIProgressFillBarCom : MonoBehaviour
{
	public Image img;

	void Awake()
	{
		img = GetComponent<Image> ();
	}

	public void SetProgress(float v)
	{
		img.fillAmount = Mathf.Clamp (v, 0f, 1f);
	}
}
