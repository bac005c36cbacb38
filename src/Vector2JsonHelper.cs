/*
 * Converts between Unity vectors and SimpleJson values by reading x and y from a JsonObject and
 * writing Vector3 values as x/y pairs, dropping z in every case.
 */
using System;
using UnityEngine;
using SimpleJson;

class Vector2JsonHelper
{
    //a helper class for json util function
    public Vector2JsonHelper(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public Vector2JsonHelper(Vector2 v)
    {
        x = v.x;
        y = v.y;
    }

    public float x { get; set; }
    public float y { get; set; }

    public static Vector2 FromJson(JsonObject root)
    {
        // Convert.ToSingle accepts whichever numeric type the JSON parser stored for each key.
        float x = Convert.ToSingle(root["x"]);
        float y = Convert.ToSingle(root["y"]);
        return new Vector2(x, y);
    }

    public static string Vec3ToJson(Vector3 vec3)
    {
        // Invariant culture keeps a period as the decimal mark: (1.234, 5.678, 9) gives "1.23,
        // 5.68".
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F2}, {1:F2}", vec3.x, vec3.y);
    }

    public static JsonArray Vec3ArrayToJson(Vector3[] vec3s)
    {
        JsonArray ja = new JsonArray();
        AppendVec3ArrayToJsonArray(ja, vec3s);
        return ja;
    }

    public static void AppendVec3ArrayToJsonArray(JsonArray ja, Vector3[] vec3s)
    {
        // Appends one helper object per vector, holding x and y as public properties, in the same
        // order as the array.
        for (int i = 0; i < vec3s.Length; ++i)
            ja.Add(new Vector2JsonHelper(vec3s[i].x, vec3s[i].y));
    }
}
