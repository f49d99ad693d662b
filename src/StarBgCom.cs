/*
 * Pans the background toward a target set by touch drags. MoveStarBg listens for OnTouch from
 * Start until OnDestroy and moves the target against the drag. Update eases the local position 20%
 * of the way each frame and snaps once within 0.1. canMove is static, so SetCanMove switches
 * panning for every instance at once.
 */
using UnityEngine;
/// <summary>
/// 背景随触摸平移。
/// </summary>
public class StarBgCom : MonoBehaviour
{
    private Vector3 destination;
    private Vector2 pos;

    /// <summary>
    /// 让背景能动，false可以设一开始一直不用动。需要时再设为true.
    /// </summary>
    private static bool canMove;

    void Start()
    {
        destination = new Vector3();
        pos = new Vector2();
        EvtDispatcher.AddListener(Events.OnTouch, MoveStarBg);
    }

    void Update()
    {
        if ((transform.localPosition - destination).magnitude > 0.1f)
        {
            pos.x = Mathf.Lerp(transform.localPosition.x, destination.x, 0.2f);
            pos.y = Mathf.Lerp(transform.localPosition.y, destination.y, 0.2f);
            transform.localPosition = pos;
        }
        else
        {
            transform.localPosition = destination;
        }
    }

    void OnDestroy()
    {
        EvtDispatcher.RemoveListener(Events.OnTouch, MoveStarBg);
    }

    void MoveStarBg(object[] args)
    {
        if (!canMove)
        {
            return;
        }

        Vector2 diff = (Vector2)args[0];
        float diffxRatio = -diff.x / Screen.width;
        float diffyRatio = -diff.y / Screen.height;

        // The target moves half the drag, in the opposite direction, and stays within half a
        // screen of the origin. Example: a 100 drag to the right on a 720-wide screen gives 360 *
        // -100/720 = -50.
        destination.x = Mathf.Clamp(Screen.width / 2 * diffxRatio + transform.localPosition.x, -Screen.width / 2, Screen.width / 2);
        destination.y = Mathf.Clamp(Screen.height / 2 * diffyRatio + transform.localPosition.y, -Screen.height / 2, Screen.height / 2);
    }

    public static void SetCanMove(bool flag)
    {
        canMove = flag;
    }
}
