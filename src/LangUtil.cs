using System.IO;
using SimpleJson;

/// <summary>
/// Texts in the current language, from Content/Data/Json/Lang_&lt;lang&gt;.json (key to text).
/// English until UpdateLangs picks another; a key with no text in the table stands for itself.
/// </summary>
public class LangUtil
{
    private static LangUtil instance;
    private JsonObject texts;

    public static LangUtil GetInstance()
    {
        if (instance == null)
        {
            instance = new LangUtil();
            instance.UpdateLangs("en");
        }
        return instance;
    }

    public void UpdateLangs(string lang)
    {
        string path = UnityEngine.Application.dataPath + "/Content/Data/Json/Lang_" + lang + ".json";
        texts = File.Exists(path) ? GameUtil.GetJsonFromFile(path) : new JsonObject();
    }

    public string Localize(string key)
    {
        object text;
        return texts.TryGetValue(key, out text) ? text.ToString() : key;
    }
}
