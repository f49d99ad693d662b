/*
 * Fits a UI element to the screen, also in the editor. With doScale set, it applies a uniform
 * scale of screen height or width over the reference screen size, and fixRectAsFullFill widens the
 * other axis to fill the screen. Without doScale, it resizes the RectTransform to screen height or
 * width while keeping the width:height ratio. Resize runs at Start and again 0.01 s after each
 * enable.
 */
using UnityEngine;

/// <summary>
/// 屏幕自适应脚本
/// 原理是缩放画布大小，从而进行自适应
/// </summary>
[ExecuteInEditMode]
public class UGUIScaleWithCom : MonoBehaviour {

    float screenRatio = 1;

    public int width;
    public int height;

    public int screenWidth;
    public int screenHeight;

    public eUGUIRectTransformScaleMode mode;

    public bool doScale;
    public bool fixRectAsFullFill;

    float whRatio;

    // Use this for initialization
    void Start ()
    {
        Resize();
    }

    void OnEnable()
    {
        // Computed here because OnEnable runs before Start, so Resize has it on its first call.
        whRatio = (float)width / height;
        Invoke("Resize", 0.01f);
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    public Vector3 GetScale()
    {
        if (mode == eUGUIRectTransformScaleMode.withHeight)
        {
            screenRatio = (float)Screen.height / screenHeight;
        }
        else if (mode == eUGUIRectTransformScaleMode.withWidth)
        {
            screenRatio = (float)Screen.width / screenWidth;
        }

        // Modes other than withHeight and withWidth keep the previous ratio, which starts at 1.
        return new Vector3(screenRatio, screenRatio, screenRatio);
    }

    public void Resize()
    {
        if (doScale)
        {
            transform.localScale = GetScale();

            if(fixRectAsFullFill)
            {
                FixRectTransform();
            }
        }
        else
        {
            float setRatio = 1;

            var rect = gameObject.GetComponent<RectTransform>();

            if (rect != null)
            {
                if (mode == eUGUIRectTransformScaleMode.withHeight)
                {
                    // E.g. sizeDelta (960, 540), width 16, height 9 and screen height 1080 give
                    // setRatio 2 and a size of (1920, 1080). A repeat call then gives setRatio 1,
                    // so the size is stable when rect size equals sizeDelta.
                    setRatio = Screen.height / rect.sizeDelta.y;
                    rect.sizeDelta = new Vector2(rect.rect.size.y * whRatio * setRatio, rect.sizeDelta.y * setRatio);
                }
                else if (mode == eUGUIRectTransformScaleMode.withWidth)
                {
                    setRatio = Screen.width / rect.rect.size.x;
                    rect.sizeDelta = new Vector2(rect.sizeDelta.x * setRatio, rect.rect.size.x / whRatio * setRatio);
                }
            }
        }
    }

    void FixRectTransform()
    {
        var rect = gameObject.GetComponent<RectTransform>();

        if (mode == eUGUIRectTransformScaleMode.withHeight)
        {
            // E.g. a ratio of 1.333 on a 1920-wide screen gives width 1440, which the scale turns
            // back into the full 1920.
            rect.sizeDelta = new Vector2(Screen.width / screenRatio, rect.sizeDelta.y);
        }
        else if (mode == eUGUIRectTransformScaleMode.withWidth)
        {
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, Screen.height / screenRatio);
        }
    }
}
