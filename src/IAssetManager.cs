/*
 * Asset loading contract: callback-based loads from local storage that return a raw
 * UnityWebRequest or a typed texture, asset bundle, audio clip or text, each with a progress
 * callback, plus a synchronous typed load from Resources.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;


public interface IAssetManager : IMgr {
    void LoadFromSD(eAssetType type, string name, Action<UnityWebRequest> callback, Action<float> progressCb);
    void LoadTextureFromSD(string name, Action<Texture2D> callback, Action<float> progressCb);
    void LoadAssetBundleFromSD(string name, Action<AssetBundle> callback, Action<float> progressCb);
    void LoadAudioFromSD(string name, Action<AudioClip> callback, Action<float> progressCb);
    void LoadTxtFromSD(string name, Action<string> callback, Action<float> progressCb);
    T LoadFromResource<T>(eAssetType type, string name) where T : UnityEngine.Object;
}
