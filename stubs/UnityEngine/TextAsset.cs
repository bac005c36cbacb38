// Stand-in for Unity's TextAsset (a text file loaded as an asset) and JsonUtility (JSON to an
// object's public fields), which hands on to System.Text.Json.
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class JsonUtility
    {
        /// <summary>Fields the JSON lacks keep the values T's constructor gave them.</summary>
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }
}
