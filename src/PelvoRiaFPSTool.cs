/*
 * Samples the frame rate about once per second and reports the variance of those samples to
 * PriviFenSDKUtils. Update drives two recordings. The general one is started by StartReportFPS and
 * reports and clears itself after 60 samples or when it is restarted. The special one is started
 * by StartRecordSpecialFPS, stops after 60 samples and is read with ReadSpecialFPS. Awake keeps
 * the object alive across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

public class PelvoRiaFPSTool : MonoBehaviour
{
    const int FPSLIMIT = 60;
    const int FPSInterval = 1;
    bool bStart;
    bool bStartSpecial;
    int iScence;
    /// <summary>
    /// Returns the cached tool, else one found in the scene, else one added to a new GameObject,
    /// which Awake then keeps across scene loads.
    /// </summary>
    public static PelvoRiaFPSTool Instance
    {
        get
        {
            if (null == _pelvoRiaFPSTool)
            {
                _pelvoRiaFPSTool = FindObjectOfType(typeof(PelvoRiaFPSTool)) as PelvoRiaFPSTool;
                if (null == _pelvoRiaFPSTool)
                {
                    GameObject g = new GameObject();
                    _pelvoRiaFPSTool = g.AddComponent<PelvoRiaFPSTool>();
                }
                return _pelvoRiaFPSTool;
            }
            return _pelvoRiaFPSTool;
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    public void StartReportFPS(int scene)
    {
        // Flushes the previous run's samples under the old scene id first; iScence must be
        // assigned only after this call.
        ReportFPS();
        bStart = true;
        iScence = scene;
    }

    /// <summary>
    /// Stops the general recording and reports only when samples exist, so an empty list sends
    /// nothing.
    /// </summary>
    public void ReportFPS()
    {
        bStart = false;
        if (listFps.Count > 0)
        {
            PriviFenSDKUtils.Instance.ReportFPS(iScence, GetvarianceNumber(listFps));
            listFps.Clear();
        }
    }

    public void StartRecordSpecialFPS()
    {
        bStartSpecial = true;
        listSpecialFps.Clear();
    }

    /// <summary>
    /// Returns the variance truncated to an int, or 0 with no samples; it can be read while
    /// recording is still running.
    /// </summary>
    public int ReadSpecialFPS()
    {
        return (int)GetvarianceNumber(listSpecialFps);
    }
    private void Update()
    {
        if (bStart)
        {
            getFps(listFps);
            // At about one sample per second, 60 samples take roughly a minute.
            if (listFps.Count >= FPSLIMIT)
            {
                ReportFPS();
            }
        }
        if (bStartSpecial)
        {
            getFps(listSpecialFps);
            if (listSpecialFps.Count >= FPSLIMIT)
            {
                bStartSpecial = false;
            }
        }
    }
    float m_fFps;
    int m_iTmpFrames;
    float m_ftimePassed;

    /// <summary>
    /// Both lists share one frame counter. Each frame adds its deltaTime, and once the total
    /// passes FPSInterval the frames over that time are stored. For example, 61 frames at 60 fps
    /// take about 1.02 s, which gives 60.
    /// </summary>
    float getFps(List<float> lst)
    {
        m_iTmpFrames++;
        m_ftimePassed += Time.deltaTime;
        if (m_ftimePassed > FPSInterval)
        {
            m_fFps = m_iTmpFrames / m_ftimePassed;
            m_iTmpFrames = 0;
            m_ftimePassed = 0;
            lst.Add(m_fFps);
        }
        return m_fFps;
    }

    List<float> listFps = new List<float>();
    List<float> listSpecialFps = new List<float>();
    float averageN;
    float sum;

    /// <summary>
    /// Computes the population variance, the mean squared distance from the average: samples 58, 60
    /// and 62 average 60 and give (4 + 0 + 4) / 3, about 2.67.
    /// </summary>
    float GetvarianceNumber(List<float> NumL)
    {
        sum = 0;
        averageN = GetAverageNumber(NumL);
        for (int i = 0; i < NumL.Count; i++)
        {
            sum += Mathf.Pow(NumL[i] - averageN, 2);
        }
        if (NumL.Count == 0)
            return 0;
        return sum / NumL.Count;
    }
    float total;
    float GetAverageNumber(List<float> NumL)
    {
        total = 0;
        for (int i = 0; i < NumL.Count; i++)
        {
            total += NumL[i];
        }
        if (NumL.Count == 0)
            return 0;
        return total / NumL.Count;
    }

    static PelvoRiaFPSTool _pelvoRiaFPSTool;
}
