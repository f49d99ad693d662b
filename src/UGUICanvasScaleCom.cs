/*
 * Scales this object once at start by screen size over a reference pixel size on each axis, e.g.
 * 1920x1080 over 960x540 gives (2, 2, 1).
 */
using UnityEngine;

public class UGUICanvasScaleCom : MonoBehaviour
{
    public int pixWidth;
    public int pixHeight;

    // Use this for initialization
    void Start()
    {
        Resize();
    }

    void Resize()
    {
        float wRatio = (float)Screen.width / pixWidth;
        float hRatio = (float)Screen.height / pixHeight;
        transform.localScale = new Vector3(wRatio, hRatio, 1);
    }
}
