// Stand-in for the iTween animation asset: MoveTo moves an object's world position in a straight
// line over "time" seconds after "delay", then calls the "oncomplete" method by name on the
// behaviours of "oncompletetarget" (or of the moved object). The ease type is not applied.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutQuart
    }

    Hashtable args;
    float elapsed;
    bool moving;
    Vector3 from;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        target.AddComponent<iTween>().args = args;
    }

    float Get(string key, float value) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : value; }

    void Update()
    {
        float delay = Get("delay", 0f), time = Get("time", 1f);
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!moving)
        {
            moving = true;
            from = transform.position;
        }
        float k = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
        transform.position = Vector3.Lerp(from, (Vector3)args["position"], k);
        if (k < 1f) return;
        Destroy(this);
        string method = args["oncomplete"] as string;
        if (method == null) return;
        GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
        foreach (Component c in target.components.ToArray())
            if (c is MonoBehaviour) Engine.Send(c, method);
    }
}
