using System;

/// <summary>
/// Progress, completion and error callbacks of one download run by DownloadHelper.
/// </summary>
public class WebloadHandler
{
    private Action<float> progressCb;
    private Action<int> totalLengthCb;
    private Action<string> completeCb;
    private Action<string> errorCb;

    /// <summary>
    /// Progress from 0 to 1.
    /// </summary>
    public void RegisteProgressBack(Action<float> cb)
    {
        progressCb = cb;
    }

    /// <summary>
    /// Number of bytes received, once the download is complete.
    /// </summary>
    public void RegisteReceiveTotalLengthBack(Action<int> cb)
    {
        totalLengthCb = cb;
    }

    /// <summary>
    /// Called with the path of the saved file.
    /// </summary>
    public void RegisteCompleteBack(Action<string> cb)
    {
        completeCb = cb;
    }

    /// <summary>
    /// Called with the error when the download fails.
    /// </summary>
    public void RegisteErrorBack(Action<string> cb)
    {
        errorCb = cb;
    }

    public void OnProgress(float p)
    {
        if (progressCb != null)
        {
            progressCb(p);
        }
    }

    public void OnTotalLength(int length)
    {
        if (totalLengthCb != null)
        {
            totalLengthCb(length);
        }
    }

    public void OnComplete(string savePath)
    {
        if (completeCb != null)
        {
            completeCb(savePath);
        }
    }

    public void OnError(string error)
    {
        if (errorCb != null)
        {
            errorCb(error);
        }
    }
}
