/*
 * Sets draw order once, at Start. For UI it makes sure there is a Canvas with override sorting at
 * order, plus a GraphicRaycaster so the nested canvas still takes input; otherwise it gives every
 * active child Renderer that sortingOrder. Changing order later has no effect.
 */
using UnityEngine;

public class UIDepthCom : MonoBehaviour
{
    public bool isUI = true;
    public int order = 0;

    void Start()
    {
        if (isUI)
        {
            var canvas = GetComponent<Canvas>();

            if (canvas == null)
            {
                canvas = gameObject.AddComponent<Canvas>();
            }

            canvas.overrideSorting = true;
            canvas.sortingOrder = order;

            gameObject.GetMissingComponent<UnityEngine.UI.GraphicRaycaster>();
        }
        else
        {
            foreach (Renderer tr in GetComponentsInChildren<Renderer>())
            {
                tr.sortingOrder = order;
            }
        }

    }
}
