/*
 * Enums for tutorial guide state, finished or not, and for the hand gesture shown: a tap, a swipe
 * between points, or a swipe then release.
 */
using UnityEngine;
namespace PririTo
{
    #region 用于管理游戏教程引导框

    public enum eTutorialState
    {
        //未完成
        UnFinish,
        //完成
        Finish
    }

    public enum eTutorialHandType
    {
        //手指点一下
        Tap,
        //手指滑动(举例：翻书)
        SwipeBetween,
        //手指滑动后松开(举例：发射子弹)
        SwipeOut
    }
    #endregion
}
