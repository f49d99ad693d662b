/*
 * Directions a progress bar can fill, along each axis in both senses.
 */
using UnityEngine;
using UnityEngine.Events;

public enum eProgressDirection
{
    Horizontal_LeftToRight,
    Horizontal_RightToLeft,
    Vertical_TopToBottom,
    Vertical_BottomToTop,
}
