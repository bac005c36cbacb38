// Stand-in for the studio's native bridge: the device id is the setting DEVICE_ID, else one made
// once and kept in persistentDataPath/device_id.txt.
using System;
using System.IO;
using UnityEngine;

public class BELNERENNativeUtil
{
    public static BELNERENNativeUtil Instance { get; } = new BELNERENNativeUtil();

    public string GetDeviceId()
    {
        string id = Environment.GetEnvironmentVariable("DEVICE_ID");
        if (!string.IsNullOrEmpty(id)) return id;
        string file = Path.Combine(Application.persistentDataPath, "device_id.txt");
        if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
        return File.ReadAllText(file).Trim();
    }
}
