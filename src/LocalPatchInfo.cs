using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// The optional content (DLC) that ships listed in Content/Data/Json/Dlc.json: an image and a
    /// wireframe bundle per artbook group, each with its md5. The names already downloaded are
    /// kept in persistentDataPath; Tick writes them when they changed.
    /// </summary>
    public class LocalPatchInfo
    {
        class DlcFile
        {
            public string file;
            public string md5;
            public int group;
            public bool wireframe;
        }

        class DlcList
        {
            // Whether the files sit under the app version's folder on the CDN.
            public bool useVersion;
            public DlcFile[] files;
        }

        private static LocalPatchInfo instance;
        private DlcList dlc;
        private HashSet<string> downloaded;
        private bool bDirty;

        private static string SavePath
        {
            get { return Application.persistentDataPath + "/LocalPatchInfo.json"; }
        }

        public static LocalPatchInfo GetInstance()
        {
            if (instance == null)
            {
                instance = new LocalPatchInfo();
            }
            return instance;
        }

        private LocalPatchInfo()
        {
            string text = File.ReadAllText(Application.dataPath + "/Content/Data/Json/Dlc.json");
            dlc = JsonSerializer.Deserialize<DlcList>(text, new JsonSerializerOptions { IncludeFields = true });
            downloaded = File.Exists(SavePath)
                ? JsonSerializer.Deserialize<HashSet<string>>(File.ReadAllText(SavePath))
                : new HashSet<string>();
        }

        private DlcFile Find(string fileName)
        {
            return dlc.files.FirstOrDefault(f => f.file == fileName);
        }

        public bool HasDlcFile(string fileName)
        {
            return Find(fileName) != null;
        }

        public bool IsDlcUseVersion()
        {
            return dlc.useVersion;
        }

        public bool CheckDlcMd5(string fileName, string md5)
        {
            DlcFile item = Find(fileName);
            return item != null && string.Equals(item.md5, md5, StringComparison.OrdinalIgnoreCase);
        }

        public void FinishDownloadDlc(string fileName)
        {
            if (downloaded.Add(fileName))
            {
                bDirty = true;
            }
        }

        public void Tick(float deltaTime)
        {
            if (bDirty)
            {
                bDirty = false;
                File.WriteAllText(SavePath, JsonSerializer.Serialize(downloaded));
            }
        }

        public bool ShouldDownloadDlc()
        {
            return dlc.files.Any(f => !downloaded.Contains(f.file));
        }

        public string GetNextDlcImageName(ref int groupId)
        {
            return GetNext(ref groupId, false);
        }

        public string GetNextDlcWireframeInfo(ref int groupId)
        {
            return GetNext(ref groupId, true);
        }

        /// <summary>
        /// The first file of this kind not yet downloaded whose group is groupId or later, in
        /// group order; groupId is set to its group. Null when there is none.
        /// </summary>
        private string GetNext(ref int groupId, bool wireframe)
        {
            int fromGroup = groupId;
            DlcFile item = dlc.files
                .Where(f => f.wireframe == wireframe && f.group >= fromGroup && !downloaded.Contains(f.file))
                .OrderBy(f => f.group).FirstOrDefault();
            if (item == null)
            {
                return null;
            }
            groupId = item.group;
            return item.file;
        }

        /// <summary>
        /// Reports the progress of one kind (0 images, 1 wireframes) after a group's file arrived.
        /// </summary>
        public void UpdateFinishCount(int groupId, int type)
        {
            bool wireframe = type == 1;
            var files = dlc.files.Where(f => f.wireframe == wireframe);
            Debug.LogFormat("dlc {0} of group {1} done: {2}/{3}", wireframe ? "wireframe" : "image", groupId,
                files.Count(f => downloaded.Contains(f.file)), files.Count());
        }

        /// <summary>
        /// The group's image file while it still has to be downloaded, else null.
        /// </summary>
        public string GetDownloadImageNameByGroupId(int groupId)
        {
            DlcFile item = dlc.files.FirstOrDefault(f => !f.wireframe && f.group == groupId);
            return item != null && !downloaded.Contains(item.file) ? item.file : null;
        }
    }
}
