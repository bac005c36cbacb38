using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The finish screen's reward bar: Precent is the part filled, from 0 to 1.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public float animTime = 1f;
    public float Precent;
    public Action<GameObject> OnAnimEnd;

    /// <summary>
    /// Grows the bar from start/total to end/total over animTime, then raises OnAnimEnd, never within
    /// this call, so a listener added just after it still hears the end. baseCount is not shown: the
    /// bar has no count label.
    /// </summary>
    public void StarGrowAnimationChangePrecentShow(int start, int end, int total, int baseCount)
    {
        StartCoroutine(Grow((float)start / total, (float)end / total));
    }

    IEnumerator Grow(float from, float to)
    {
        for (float t = 0f; t < animTime; t += Time.deltaTime)
        {
            Precent = Mathf.Lerp(from, to, t / animTime);
            yield return null;
        }
        Precent = to;
        if (OnAnimEnd != null)
        {
            OnAnimEnd(gameObject);
        }
    }
}
