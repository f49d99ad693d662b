/*
 * Turns primary mouse button input into events in this RectTransform's local space, using the UI
 * camera found at Start; without that camera nothing is sent. A press sends OnTouchStart with the
 * point, each held frame sends OnTouch with the movement since the previous point, and a release
 * sends OnTouchEnd.
 */
using UnityEngine;

public class TouchCheckerCom : MonoBehaviour
{
    private RectTransform rectTrans;
    private Vector2 vecMouse;
    private Vector2 lastTouch;
    private Camera cam;

    void Start()
    {
        rectTrans = GetComponent<RectTransform>();

        if (Mgr.uiMgr != null )
        {
            cam = Mgr.uiMgr.GetUICam();
        }
    }

    void Update()
    {
        if (cam != null)
        {
            if (Input.GetMouseButtonUp(0))
            {
                EvtDispatcher.Trigger(Events.OnTouchEnd);
            }
            else if (Input.GetMouseButtonDown(0))
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTrans, Input.mousePosition, cam, out vecMouse);
                EvtDispatcher.Trigger(Events.OnTouchStart, vecMouse);
                lastTouch = vecMouse;
            }
            else if (Input.GetMouseButton(0))
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTrans, Input.mousePosition, cam, out vecMouse);
                // Example: moving from (10, 20) to (15, 18) gives a delta of (5, -2). lastTouch
                // then advances, so no movement is counted twice.
                EvtDispatcher.Trigger(Events.OnTouch, vecMouse - lastTouch);
                lastTouch = vecMouse;
            }
        }
    }
}
