// TEMPORARY: the stage B GameUtil (another branch) holds this member; delete this file when it is merged.
public static partial class GameUtil
{
    public static SimpleJson.JsonObject GetJsonFromFile(string path)
    {
        return SimpleJson.SimpleJson.DeserializeObject(System.IO.File.ReadAllText(path)) as SimpleJson.JsonObject;
    }
}
