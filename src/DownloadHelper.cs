using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// DownloadManager's record of one queued file.
/// </summary>
public class Task
{
    public string fileName;
    public string url;
    public Action func;
    public int tryCount;
    public bool isProcessing;
}

public enum DownloadType
{
    Thumbnail,
    Wireframe
}

/// <summary>
/// One of DownloadManager's workers: it fetches one task at a time into temporaryCachePath and
/// then reports (fileName, success). isDone is true while it is free.
/// </summary>
public class DownloadHelper : MonoBehaviour
{
    public bool isDone = true;

    public void Download(Task task, Action<string, bool> onFinish)
    {
        // The task is marked so that DownloadManager does not hand it to a second worker.
        isDone = false;
        task.isProcessing = true;
        StartCoroutine(DoDownload(task, onFinish));
    }

    private IEnumerator DoDownload(Task task, Action<string, bool> onFinish)
    {
        UnityWebRequest request = UnityWebRequest.Get(task.url);
        yield return request.SendWebRequest();
        bool bSuccess = !request.isNetworkError && !request.isHttpError;
        if (bSuccess)
        {
            File.WriteAllBytes(Application.temporaryCachePath + "/" + task.fileName, request.downloadHandler.data);
        }
        else
        {
            Debug.LogFormat("download {0} failed: {1}", task.url, request.error);
        }
        isDone = true;
        onFinish(task.fileName, bSuccess);
    }
}
