/*
 * Queues downloadable content files by name and fetches them from the CDN through a pool of up to
 * ten DownloadHelper components added to this GameObject. Callers add work through AddTask or
 * AddTaskByName. Update hands at most one pending task per frame to a free helper, and the helper
 * reports back through FinishDownload. FinishDownload checks the MD5 of the cached file, copies it
 * into the data path, records it in the patch info and runs the callbacks. A failed download, a
 * bad hash or a failed copy puts the task back with one fewer try, and loading a level drops all
 * tasks and resets the helpers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class DownloadManager : UnitySingleton<DownloadManager>
{
    private const int MaxWorkerCount = 10;
    private const int MaxTryCount = 3;

    enum Priority
    {
        Low = 0,
        High = 1
    }

    /// <summary>
    /// Holds pending and running tasks; a file name appears at most once, because AddTaskByName
    /// merges callbacks into an existing entry.
    /// </summary>
    private List<Task> tasks = new List<Task>();
    private List<DownloadHelper> downloaders = new List<DownloadHelper>();
    /// <summary>
    /// Limits the no-network popup to one showing until OnLoadLevel resets it.
    /// </summary>
    private bool bPopNoNet = true;

    void Start()
    {
        LuaFramework.LuaHelper.GetResManager().onLoadLevel += OnLoadLevel;
    }

    void OnLoadLevel()
    {
        bPopNoNet = true;
        ClearDownloadTasks();
    }

    void ClearDownloadTasks()
    {
        tasks.Clear();
        // Stopping the coroutines and marking each helper done lets GetAvailableDownloader hand
        // them out again.
        foreach(var it in downloaders)
        {
            it.StopAllCoroutines();
            it.isDone = true;
        }
    }

    void Update()
    {
        if(tasks.Count > 0)
        {
            // Only the first task not marked as processing is looked at each frame, so at most one
            // download starts per frame.
            var task = GetNextTodoTask();
            if(task != null)
            {
                if(!LuaFramework.Util.NetAvailable)
                {
                    if(bPopNoNet)
                    {
                        bPopNoNet = false;
                        PlayerData.GetInstance().PopNoNet();
                    }
                    // The task stays queued and is tried again on a later frame once the network
                    // is back.
                    return;
                }
                if(LuaFramework.LocalPatchInfo.GetInstance().HasDlcFile(task.fileName))
                {
                    var dh = GetAvailableDownloader();
                    // With all ten helpers busy, the task waits for a later frame.
                    if(dh != null)
                        dh.Download(task, FinishDownload);
                }
                else
                {
                    // A file unknown to the patch info is dropped without running its callback.
                    RemoveTaskByName(task.fileName);
                }
            }
        }
    }

    public void AddTaskByName(string fileName, Action func = null, int tryCount = MaxTryCount)
    {
        // 如果重试超过三次设置为失败
        if(tryCount <= 0)
        {
            return ;
        }

        if(!LuaFramework.Util.NetAvailable && bPopNoNet)
        {
            bPopNoNet = false;
            PlayerData.GetInstance().PopNoNet();
        }

        // A file missing from the DLC list is only logged here; Update later removes such a task
        // without downloading it.
        if(!LuaFramework.LocalPatchInfo.GetInstance().HasDlcFile(fileName))
            Debug.LogFormat("filename:{0} is not in dlc!!", fileName);
        var task = GetTaskByName(fileName);
        if(task != null)
        {
            // A repeat request for a queued file only chains its callback and keeps the try count
            // of the first request.
            task.func += func;
            return;
        }

        Debug.Log("download filename:" + fileName);
        task = new Task();
        task.fileName = fileName;
        
        var cdnServerUrl = PolyClient.ClientApp.Instance.GetCdnServerUrl();
        // For example, a.unity3d with app version 1.2 gives {cdn}/1.2/a.unity3d; without
        // versioning it gives {cdn}/a.unity3d.
        if(LuaFramework.LocalPatchInfo.GetInstance().IsDlcUseVersion())
        {
            task.url = string.Format("{0}/{1}/{2}", cdnServerUrl, Application.version, fileName);
        }
        else
        {
            task.url = cdnServerUrl + "/" + fileName;
        }
        task.func = func;
        task.tryCount = tryCount;
        task.isProcessing = false;
        tasks.Add(task);
    }

    public void AddTask(string path, Action func = null, int tryCount = MaxTryCount)
    {
        // Paths without a slash are ignored. The first segment picks the bundle: "ui" adds "_raw"
        // before ".unity3d", "wireframe" adds nothing, and any other folder is ignored, so a ui
        // path whose resource file name is X downloads X_raw.unity3d.
        var idx = path.IndexOf("/");
        if(idx >= 0)
        {
            var bundleName = LuaFramework.LuaHelper.GetResManager().GetResourceFileName(path);
            var nodeDir = path.Substring(0, idx);
            DownloadType type = DownloadType.Thumbnail;
            string suffix = string.Empty;
            if(string.Compare(nodeDir, "ui", true) == 0)
            {
                type = DownloadType.Thumbnail;
                suffix = "_raw";
            }
            else if(string.Compare(nodeDir, "wireframe", true) == 0)
            {
                type = DownloadType.Wireframe;
            }
            else
            {
                return ;
            }

            bundleName += suffix;
            bundleName += ".unity3d";
            AddTaskByName(bundleName, func, tryCount);
        }
    }

    private Task GetTaskByName(string fileName)
    {
        foreach(var it in tasks)
        {
            if(it.fileName == fileName)
            {
                return it;
            }
        }

        return null;
    }

    public string ShowDownload()
    {
        if(tasks.Count == 0)
            return "download task count is 0";
        string result = null;
        // Each task is logged and also joined into the returned text, one line per task.
        foreach(var t in tasks)
        {
            var line = string.Format("download task,name:{0}, isProcessing:{1},url:{2}, tryCount:{3}",
                t.fileName, t.isProcessing, t.url, t.tryCount);
            Debug.LogFormat(line);
            if(string.IsNullOrEmpty(result))
                result = line;
            else
                result = string.Format("{0}\n{1}", result, line);
        }
        return result;
    }

    private void RemoveTaskByName(string fileName)
    {
        for(int i = 0; i < tasks.Count ; ++i)
        {
            if(tasks[i].fileName == fileName)
            {
                tasks.RemoveAt(i);
                return;
            }
        }
    }

    private Task GetNextTodoTask()
    {
        foreach(var it in tasks)
        {
            if(!it.isProcessing)
            {
                return it;
            }
        }
        return null;
    }

    private DownloadHelper GetAvailableDownloader()
    {
        foreach(var it in downloaders)
        {
            if(it.isDone)
            {
                return it;
            }
        }

        if(downloaders.Count < MaxWorkerCount)
        {
            // New helpers start marked done so the caller can use the one just created.
            var dh = this.gameObject.AddComponent<DownloadHelper>();
            dh.isDone = true;
            downloaders.Add(dh);
            return dh;
        }

        return null;
    }

    private void FinishDownload(string fileName, bool bSuccess)
    {
        var task = GetTaskByName(fileName);

        if(task == null)
            return ;
        
        // Removing first makes AddTaskByName build a fresh task at the end of the list instead of
        // merging into this one. With three tries the count goes 3, 2, 1, and the re-add at 0
        // returns early, so after three failed attempts the file is dropped without running its
        // callbacks.
        if(!bSuccess)
        {
            RemoveTaskByName(fileName);
            var retryCount = task.tryCount = task.tryCount - 1;
            AddTaskByName(task.fileName, task.func, retryCount);
            return;
        }
        var cachePath = Application.temporaryCachePath + "/"  + task.fileName;
        var dlcMd5 = LuaFramework.Util.md5file(cachePath);
        var patchInfo = LuaFramework.LocalPatchInfo.GetInstance();
        // A hash mismatch counts as a failed try, the same as a failed download.
        if(!patchInfo.CheckDlcMd5(fileName, dlcMd5))
        {
            RemoveTaskByName(fileName);
            var retryCount = task.tryCount = task.tryCount - 1;
            AddTaskByName(task.fileName, task.func, retryCount);
            return ;
        }
        var installPath = LuaFramework.Util.DataPath + task.fileName;

        try 
        {
            File.Copy(cachePath, installPath, true);
        }
        catch(Exception e)
        {
            // On a full disk a popup is shown and the task is dropped with no retry.
            if(GameUtil.IsDiskFull(e))
            {
                GameUtil.PopDiskFull();
            }
            bSuccess = false;
            RemoveTaskByName(fileName);
            // Any other failure, such as a locked file, is tried again like a bad download.
            if(!GameUtil.IsDiskFull(e))
            {
                AddTaskByName(task.fileName, task.func, task.tryCount - 1);
            }
            return;
        }

        // Callbacks run only after the file is in place and recorded as downloaded.
        patchInfo.FinishDownloadDlc(fileName);

        if(task.func != null)
        {
            task.func();
        }
        RemoveTaskByName(fileName);
    }
}
