// Stand-in for the in-game log viewer (Reporter): one kept across scenes; showing it logs.
using System;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    static Reporter instance;

    public static Reporter getInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("Reporter");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<Reporter>();
        }
        return instance;
    }

    public void doShow() { Console.WriteLine("[reporter] doShow()"); }
}
