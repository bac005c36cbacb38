using System.Collections.Generic;
using System.IO;
using System.Text.Json;

/// <summary>
/// The poster image of each artbook group, kept in persistentDataPath and read back on first use.
/// </summary>
public class ImageHelper
{
    private Dictionary<int, string> posters = new Dictionary<int, string>();

    private ImageHelper()
    {
        if (File.Exists(FilePath))
        {
            posters = JsonSerializer.Deserialize<Dictionary<int, string>>(File.ReadAllText(FilePath));
        }
    }

    public static ImageHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ImageHelper();
            }
            return instance;
        }
    }

    static string FilePath
    {
        get { return UnityEngine.Application.persistentDataPath + "/PosterInfo.json"; }
    }

    public void ResetPosterInfo()
    {
        posters.Clear();
    }

    public void AddPosterInfo(int id, string poster)
    {
        posters[id] = poster;
    }

    public void Save()
    {
        File.WriteAllText(FilePath, JsonSerializer.Serialize(posters));
    }

    /// <summary>
    /// The poster of the piece's group, or null when that group has none.
    /// </summary>
    public string GetCatPieceImage(int id)
    {
        string poster;
        return posters.TryGetValue(LuaFramework.DataManager.GetArtBookGroupByArtBookID(id), out poster) ? poster : null;
    }

    static ImageHelper instance = null;
}
