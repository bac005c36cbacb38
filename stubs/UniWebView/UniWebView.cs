// Stand-in for the UniWebView web view component: loading a page logs its address.
using System;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public void Load(string url, bool skipEncoding) { Console.WriteLine("[web] Load(" + url + ")"); }
}
