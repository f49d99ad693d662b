/*
 * Declares enums for the UI framework, match mode, tween effects, UGUI element kinds and scale
 * modes, and the IUIManager contract for panel UI. Panels that are UIObject subclasses are added,
 * fetched and closed by type. Prefabs are instantiated by asset key, optionally on a layer. Lua
 * panels close by name, masks attach to a UIObject, and ClearAll and GetUICam act on the whole UI.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;
using DG.Tweening;

public enum eUIType
{
    NGUI,
    UGUI,
    None
}

public enum eUIMatchType
{
    Dock,
    Default
}

public enum eUIEffect
{
    TweenAlphaIn,
    TweenHorizontalIn,
    TweenVerticalIn,
    TweenScaleIn,
    TweenAlphaOut,
    TweenHorizontalOut,
    TweenVecticalOut,
    TweenScaleOut
}

public enum eUGUIType
{
    Text,
    Image
}

public enum eUGUIRectTransformScaleMode
{
    withWidth,
    withHeight,
    both,
    None
}

namespace PririTo
{
    #region 用于管理面板UI

    public interface IUIManager : IMgr
    {
        /// <summary>
        /// The new() constraint lets an implementation construct the panel type itself.
        /// </summary>
        T Add<T>() where T : UIObject, new();
        //获取一个界面ui
        T Get<T>() where T : UIObject;
        //关闭一个界面ui
        void Close<T>(bool force = false) where T : UIObject;

        /// <summary>
        /// 实例化UI
        /// </summary>
        /// <param name="name">要实例化的UI的assetByList中key值</param>
        GameObject Add(string name);
        GameObject Add(string name, int layer);
        void CloseLuaPanel(string name);

        void AddMask(UIObject uiObj);
        void CloseMask(UIObject uiObj);

        void ClearAll();

        Camera GetUICam();
    }
    #endregion
}
