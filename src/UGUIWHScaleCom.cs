/*
 * Sets this RectTransform's sizeDelta to the screen's pixel height, width or both, depending on
 * mode. This runs at Start and 0.01 s after each enable, also in the editor. Any other mode, or a
 * missing RectTransform, leaves the size unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UGUIWHScaleCom : MonoBehaviour
{

    public eUGUIRectTransformScaleMode mode;

    // Use this for initialization
    void Start()
    {
        Resize();
    }

    void OnEnable()
    {
        Invoke("Resize", 0.01f);
    }

    void Resize()
    {
        var rect = gameObject.GetComponent<RectTransform>();

        if (rect != null)
        {
            if (mode == eUGUIRectTransformScaleMode.withHeight)
            {
                // sizeDelta equals the visible size only when the anchors coincide.
                rect.sizeDelta = new Vector2(rect.sizeDelta.x, Screen.height);
            }
            else if (mode == eUGUIRectTransformScaleMode.withWidth)
            {
                rect.sizeDelta = new Vector2(Screen.width, rect.sizeDelta.y);
            }
            else if(mode == eUGUIRectTransformScaleMode.both)
            {
                rect.sizeDelta = new Vector2(Screen.width, Screen.height);
            }
        }
    }
}
