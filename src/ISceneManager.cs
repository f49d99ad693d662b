/*
 * Scene switching contract that takes a SceneData, one scene name or a list of names, with
 * progress and finish callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public interface ISceneManager : IMgr {
    void ChangeScene(SceneData scene, Action<float> progressCb, Action finishCb);
    void ChangeScene(string scene, Action<float> progressCb, Action finishCb);
    void ChangeScene(List<string> scene, Action<float> progressCb, Action finishCb);
}
