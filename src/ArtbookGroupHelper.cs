/*
 * Loads art book group records from a JSON file under the data path into a list, once, on first
 * access to Instance. It then answers lookups over that list by group id, sort index or folder.
 * Each lookup walks the list and takes the first match, and entries marked unused never enter the
 * list. GetPosterResource passes the parsed posters to ImageHelper and saves them.
 */
using System;
using System.IO;
using System.Collections.Generic;

public class ArtbookGroupHelper
{
    private List<ArtbookGroupInfo> infos = new List<ArtbookGroupInfo>();

    /// <summary>
    /// Reading happens only here, so changes to the JSON file after first use are not seen.
    /// </summary>
    private ArtbookGroupHelper()
    {
        string path = UnityEngine.Application.dataPath + "/Content/Data/Json/ArtBookGroup.json";
        // A missing file is only logged, and parsing still goes ahead with what GetJsonFromFile
        // returns.
        if (!File.Exists(path))
        {
            UnityEngine.Debug.LogError("ArtBookGroup.json is not exist!!");
        }
        SimpleJson.JsonObject root = GameUtil.GetJsonFromFile(path);
        ParseData(root);
    }

    public static ArtbookGroupHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ArtbookGroupHelper();
            }
            return instance;
        }
    }

    private void ParseData(SimpleJson.JsonObject root)
    {
        var fields = root.Keys;
        foreach(var field in fields)
        {
            // Each top-level key is a group id as text, converted with Convert.ToInt32 below;
            // values that are not JSON objects are skipped.
            SimpleJson.JsonObject data = root[field] as SimpleJson.JsonObject;
            if (data != null)
            {
                int isUse = Convert.ToInt32(data["isUse"]);
                if(isUse == 0)
                {
                    continue;
                }
                ArtbookGroupInfo info = new ArtbookGroupInfo();
                info.id = Convert.ToInt32(field);

                info.sortIndex = Convert.ToInt32(data["sortIndex"]);

                string path = data["PosterImage"].ToString();
                // PosterImage must contain '/'. For example, "Art/Flowers/rose" gives dirName
                // "Art/Flowers" and posterName "rose.png", with the extension added when it is
                // missing.
                int pos = path.LastIndexOf('/');
                info.dirName = path.Substring(0, pos);
                string posterName = path.Substring(pos + 1);
                if (!posterName.EndsWith(".png"))
                    posterName += ".png";
                info.posterName = posterName;


                // groupName is dirName after its first '/', lowercased, so "Art/Flowers" gives
                // "flowers"; with no '/', IndexOf returns -1 and the whole dirName is used.
                pos = info.dirName.IndexOf('/');
                info.groupName = info.dirName.Substring(pos + 1).ToLower();

                infos.Add(info);
            }
        }
    }

    public int GetArtBookGroupCount()
    {
        return infos.Count;
    }

    /// <summary>
    /// 根据index获取画册组信息
    /// </summary>
    /// <param name="index"></param>
    /// <param name="dir"></param>
    /// <param name="poster"></param>
    public void GetPosterImageBySortIndex(int index,ref string dir,ref string poster,ref int groupId)
    {
        // The ref outputs are left untouched when no entry has this sort index, so callers should
        // preset them; with duplicate sort indices the first parsed entry wins.
        foreach(var info in infos)
        {
            if(info.sortIndex == index)
            {
                dir = info.dirName;
                poster = info.posterName;
                groupId = info.id;
                break;
            }
        }
    }

    /// <summary>
    /// 根据groupId获取画册组信息
    /// </summary>
    /// <param name="groupId"></param>
    /// <param name="dir"></param>
    /// <param name="poster"></param>
    public void GetPosterImageByGroupId(int groupId, ref string dir, ref string poster)
    {
        foreach (var info in infos)
        {
            if (info.id == groupId)
            {
                dir = info.dirName;
                poster = info.posterName;
                break;
            }
        }
    }

    /// <summary>
    /// 根据dir获取海报信息
    /// </summary>
    /// <param name="dir"></param>
    /// <returns></returns>
    public string GetPosterImageByFolder(string dir)
    {
        foreach (var info in infos)
        {
            // Folder names match case-insensitively, and null is returned when none matches.
            if(string.Compare(info.dirName,dir,true) == 0)
            {
                dir = info.dirName;
                return info.posterName;
            }
        }
        return null;
    }

    /// <summary>
    /// 根据组ID获取组名
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetGroupNameByGroupId(int id)
    {
        foreach(var info in infos)
        {
            if(info.id == id)
            {
                return info.groupName;
            }
        }
        return null;
    }

    /// <summary>
    /// 根据排序ID获取组名
    /// </summary>
    /// <param name="sortIndex"></param>
    /// <returns></returns>
    public string GetGroupNameBySortId(int sortIndex)
    {
        foreach (var info in infos)
        {
            if (info.sortIndex == sortIndex)
            {
                return info.groupName;
            }
        }
        return null;
    }

    /// <summary>
    /// 将海报资源获取到
    /// </summary>
    public void GetPosterResource()
    {
        ImageHelper helper = ImageHelper.Instance;
        // ResetPosterInfo runs before any poster is added and Save after all of them; each poster
        // is stored under its group id as dirName/posterName.
        helper.ResetPosterInfo();

        foreach (var info in infos)
        {
            string poster = string.Format("{0}/{1}", info.dirName, info.posterName);
            helper.AddPosterInfo(info.id, poster);
            string msg = string.Format("poster info, id:{0}, poster:{1}", info.id, poster);
            AGF.Logger.Instance.Log(msg);
        }
        helper.Save();
        AGF.Logger.Instance.Log("poster count:" + infos.Count);
    }

    class ArtbookGroupInfo
    {
        //组ID
        public int id;

        //在画册组中的排序ID
        public int sortIndex;

        //文件所在的文件夹
        public string dirName;

        //组名
        public string groupName;

        //图片名
        public string posterName;
    }

    /// <summary>
    /// Backing field for Instance, created lazily on first read.
    /// </summary>
    static ArtbookGroupHelper instance = null;
}
