// Stand-in for the asset bundle tool's settings object: only its build version, read from
// Resources/AssetBundleManager_FW.json.
using System;
using UnityEngine;

public class AssetBundleManager : ScriptableObject
{
    [Serializable]
    public class BuildVersionConfig
    {
        public string applicationVersion;
        public int buildVersionNumber;
    }

    public BuildVersionConfig buildVersionConfig;
}
