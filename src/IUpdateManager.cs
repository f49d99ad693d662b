/*
 * Manager contract for checking local files and updating them. Results come back through
 * callbacks, with progress as a float and errors as a string.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

public interface IUpdateManager : IMgr
{
    void CheckAllLocalFiles(Action<List<PririTo.UpdateFile>> finishCb, Action<string> errorCb);
    //更新文件----先检查本地文件和文件信息对的上、再更新文件
    void CheckAndUpdateFiles(Action finishCb, Action<float> progressCb, Action<string> errorCb);
}
