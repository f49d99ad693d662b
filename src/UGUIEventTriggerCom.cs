/*
 * Forwards the EventSystem's click, down, enter, exit and up pointer events on this object to
 * optional Action fields, and drops the PointerEventData. Each handler invokes its field only when
 * the field is set, so unassigned events are ignored. Assigning a field replaces whatever was
 * there.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UGUIEventTriggerCom : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{

    public System.Action onPointerDown;
    public System.Action onPointerClick;
    public System.Action onPointerEnter;
    public System.Action onPointerExit;
    public System.Action onPointerUp;

    public void OnPointerClick(PointerEventData d)
    {
        if (onPointerClick != null)
        {
            onPointerClick();
        }
    }

    public void OnPointerDown(PointerEventData d)
    {
        if (onPointerDown != null)
        {
            onPointerDown();
        }
    }

    public void OnPointerEnter(PointerEventData d)
    {
        if (onPointerEnter != null)
        {
            onPointerEnter();
        }
    }

    public void OnPointerExit(PointerEventData d)
    {
        if (onPointerExit != null)
        {
            onPointerExit();
        }
    }

    public void OnPointerUp(PointerEventData d)
    {
        if (onPointerUp != null)
        {
            onPointerUp();
        }
    }
}
