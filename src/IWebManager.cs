/*
 * Manager contract for sending a request, by URL or as a prepared UnityWebRequest, with text
 * results and errors passed to callbacks.
 */
using UnityEngine;
using System;
using UnityEngine.Networking;

public interface IWebManager : IMgr
{
    void SendWebRequest(string url, Action<string> cb, Action<string> errCb);
    void SendWebRequest(UnityWebRequest req, Action<string> cb, Action<string> errCb);
}
