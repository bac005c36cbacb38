// Stand-in for the studio's native bridge: the device id is made once and kept in
// persistentDataPath/device_id.txt.
using System;
using System.IO;
using UnityEngine;

public class BELNERENNativeUtil
{
    public static BELNERENNativeUtil Instance { get; } = new BELNERENNativeUtil();

    public string GetDeviceId()
    {
        string file = Path.Combine(Application.persistentDataPath, "device_id.txt");
        if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
        return File.ReadAllText(file).Trim();
    }
}
