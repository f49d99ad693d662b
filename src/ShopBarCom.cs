/*
 * Snaps a horizontal ScrollRect of cars to one car, either after a drag or when a default is set.
 * OnEndDrag picks the car nearest the middle marker, and SetDefaultCar takes an index directly;
 * both turn it into a normalized scroll target. Update then eases toward that target, snaps once
 * close, shows only that car's bottom image and calls EndDragAc. InitCarPos must supply the list
 * and the marker before either method is used.
 */
using LitJson;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopBarCom: MonoBehaviour, IEndDragHandler
{

    public List<GameObject> carPos;
    public Transform carMiddlePos;

    private int currentCarId;

    public int GetCurrentCarId 
    {
        get
        {
            return currentCarId;
        }
    }

    private float normalizedPercent;
    private ScrollRect scrollRect;
    private bool canMove;
    public Action EndDragAc;

    void Start()
    {
        scrollRect = gameObject.GetComponent<ScrollRect>();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        currentCarId = 0;
        // Only indexes 0 to Count - 2 are candidates, so the last entry is never chosen. Distances
        // are compared on x in world space.
        for (int i = 0; i < carPos.Count - 1; i++)
        {
            if (Mathf.Abs(carPos[i].transform.position.x - carMiddlePos.position.x) < Mathf.Abs(carPos[currentCarId].transform.position.x - carMiddlePos.position.x))
            {
                currentCarId = i;
            }

        }

        canMove = true;
        // Maps the index onto Count - 2 steps, so index 0 is the left end and index Count - 2 is
        // the right. Example: with 5 entries, index 2 gives 2 / 3, about 0.67.
        normalizedPercent = (currentCarId) * 1f / (carPos.Count - 2);
    }

    public void SetDefaultCar(int id)
    {
       currentCarId = id;
       canMove = true;
       normalizedPercent = (currentCarId) * 1f / (carPos.Count - 2);
    }

    public void InitCarPos(List<GameObject> list, Transform carMiddlePos)
    {
        carPos = list;
        this.carMiddlePos =  carMiddlePos;
    }

    private void SetBottomPic()
    {
        for (int i = 0; i < carPos.Count; i++)
        {
            var image = carPos[i].GetComponentInChildren<Image>();
            image.enabled = false;
            if (i == currentCarId)
            {
                image.enabled =true;
            }
        }
    }

    void Update()
    {
        if (canMove)
        {
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, normalizedPercent, 0.2f);

            if(Mathf.Abs(scrollRect.horizontalNormalizedPosition - normalizedPercent) <= 0.1f)
            {
                scrollRect.horizontalNormalizedPosition = normalizedPercent;
                canMove = false;
                SetBottomPic();

                if(EndDragAc != null)
                {
                    EndDragAc();
                }
            }
        }
    }
}
