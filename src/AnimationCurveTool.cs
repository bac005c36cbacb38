/*
 * Moves a RectTransform vertically along an AnimationCurve. Play stores the values, then after
 * m_fDelayTime seconds sets m_isStart so that Update starts advancing time. Update positions the
 * transform each frame and raises OnCompleted once the elapsed time passes _Duration.
 */
using UnityEngine;
using System;

public class AnimationCurveTool : MonoBehaviour
{
    
    [SerializeField]
    private AnimationCurve _Curve;

    [SerializeField]
    private float _Duration;
    
    [SerializeField]
    private RectTransform _rectTrans;

    public Action OnCompleted;
    public bool UseInspector = true;

    private bool m_isStart;

    private float m_dCurTime;

    private float m_fStartValue;
    private float m_fEndValue;

    public float m_fDelayTime;

    private float m_fEvaluateValue = 0;

    void Awake()
    {
       
    }

    /// <param name="from">开始值：Y方向移动的距离</param>
    /// <param name="to">结束值: Y方向移动的距离</param>
    /// <param name="duration">duration</param>
    public void Play(float from,float to,float duration)
    {
        // When UseInspector is true, the duration argument is ignored and the serialized _Duration
        // is kept.
        if (!UseInspector)
        {
            _Duration = duration;
        }
        m_fStartValue = from;
        m_fEndValue = to;
        m_dCurTime = 0;
        Invoke("delayPaly", m_fDelayTime);
    }

    private void delayPaly()
    {
        m_isStart = true;
    }

    public void Evaluate(float value)
    {
        _rectTrans.anchoredPosition3D = new Vector3(_rectTrans.anchoredPosition3D.x,_Curve.Evaluate(value) * _rectTrans.sizeDelta.y,0);
    }

    void Update()
    {
        if (m_isStart == false)
        {
            return;
        }

        // Time runs at a tenth of real time, so with _Duration 1 the animation lasts about 10
        // seconds.
        m_dCurTime += Time.deltaTime / 10;
        
        if (m_dCurTime > _Duration)
        {
            m_isStart = false;
            if (OnCompleted != null)
            {
                OnCompleted();
            }
            // Clamping to _Duration lets the block below place the transform at the curve's value
            // for 1 one last time after completion.
            m_dCurTime = _Duration;

        }
        if (m_dCurTime <= _Duration)
        {
            m_fEvaluateValue = _Curve.Evaluate(Mathf.Lerp(0,1, m_dCurTime / _Duration));
            _rectTrans.anchoredPosition3D = new Vector3(_rectTrans.anchoredPosition3D.x, m_fEvaluateValue * m_fStartValue,0);
        }
    }

}
