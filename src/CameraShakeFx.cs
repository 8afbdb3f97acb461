/*
 * Shakes the camera by stepping its transform through points spaced evenly on a circle of radius
 * m_fPara. OnShakeEnable records the current local position and starts a run. Update then waits
 * m_fPreTime seconds, moves the camera each frame by the next point's offset in its own space, and
 * once the hold time passes restores the recorded position and disables itself. The point table is
 * rebuilt on Awake and on every OnShakeEnable, so field changes take effect on the next shake.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///游戏相机震动类：一段震动过程
/// </summary>

// 拍摄点数据类
public class CameraShakePoint
{
    /// <summary>
    /// Offset of one point on the shake circle, along the camera's local x and y axes.
    /// </summary>
    public float m_fx;
    public float m_fy;
}

// 摄像机震动类
public class CameraShakeFx : MonoBehaviour
{
    // 当前参考起始时间
    private float m_fStartTime = 0;

    // 震动响应的比例因子
    public float m_fParaValue = 1.0f;

    // 震动起始提前时间
    public float m_fPreTime = 0.25f;

    // 震动持续总时间
    public float m_fHoldTime = 0.2f;

    // 震动单次偏移范围
    public float m_fPara = 0.25f;

    // 拍摄点数
    public int m_nShakePosints = 8;

    // 单个震动动作时间
    public float m_fStepHoldTime = 0.05f;

    private float _fCurrPara = 0f;
    private float m_fStepStartTime = 0f;
    private Transform m_vStartLocation;

    // 震动参考点起始位置
    private Vector2 m_vCurrLocation = new Vector2(0.0f, 0.0f);

    // 拍摄点数据
    private List<CameraShakePoint> m_containList = new List<CameraShakePoint>();

    // 当前震动位置坐标下标
    private int m_nCurrIndex = 0;

    private Vector3 _baseLastVec = Vector3.zero;
    private float _fCurrTme = 0f;
    private bool _bPlaying = false;

    public bool m_bEnable = false;

    #region public function
    public CameraShakeFx()
    {
        
    }

    /// <summary>
    /// 初始化摄像机震动数据测试数据结构
    /// </summary>
    private void Awake()
    {
        _baseLastVec = transform.localPosition;

        //初始化拍摄数据点
        for (int i = 0; i < m_nShakePosints; i++)
        {
            CameraShakePoint cameraShakePoint = new CameraShakePoint();
            // The angle is -i * 360 / m_nShakePosints degrees, turned into radians. With 8 points
            // and m_fPara 0.25, i = 0 gives (0.25, 0) and i = 2 gives (0, -0.25), so the points
            // run clockwise.
            cameraShakePoint.m_fx = (m_fPara * Mathf.Cos((((-1f) * i * 360f) / m_nShakePosints) * Mathf.PI / 180));
            cameraShakePoint.m_fy = (m_fPara * Mathf.Sin((((-1f) * i * 360f) / m_nShakePosints) * Mathf.PI / 180));
            m_containList.Add(cameraShakePoint);
        }
        
    }

    /// <summary>
    /// 启动摄像机震动
    /// </summary>
    public void OnShakeEnable()
    {
        m_bEnable = true;

        // The resting position is captured at enable time, so the restore at the end returns the
        // camera to where this shake began.
        _baseLastVec = transform.localPosition;

        _fCurrTme = 0f;
        // 当前已过时间
        m_fStartTime = 0;
        // 当前震动幅度
        _fCurrPara = m_fPara;
        // 是否正在震动
        _bPlaying = false;

        // 本次震动中单个小震动已经经历的时间
        m_fStepStartTime = 0;

        // 当前震动位置坐标下标
        m_nCurrIndex = 0;

        //初始化拍摄数据点
        m_containList.Clear();
        for (int i = 0; i < m_nShakePosints; i++)
        {
            CameraShakePoint cameraShakePoint = new CameraShakePoint();
            cameraShakePoint.m_fx = (m_fPara * Mathf.Cos((((-1f) * i * 360f) / m_nShakePosints) * Mathf.PI / 180));
            cameraShakePoint.m_fy = (m_fPara * Mathf.Sin((((-1f) * i * 360f) / m_nShakePosints) * Mathf.PI / 180));
            m_containList.Add(cameraShakePoint);
        }
    }

    #endregion

    #region internal function
    /// <summary>
    /// 升级函数
    /// </summary>
    private void Update()
    {
        if (!m_bEnable) return;

        if (_bPlaying)
        {
            // Elapsed time grows by a fixed 0.033 per frame rather than by Time.deltaTime. With
            // m_fHoldTime 0.2, the run ends on the seventh playing frame at any frame rate.
            m_fStartTime += 0.033f;

            //如果已经超过震动持续总时间则结束此段震动
            if (m_fStartTime > m_fHoldTime)
            {
                this.gameObject.transform.localPosition = _baseLastVec;
                m_bEnable = false;
                return;
            }

            // 震动时间
            m_fStepStartTime += Time.deltaTime;

            // When a step's time is used up, that frame rebuilds the points with _fCurrPara
            // instead of moving. _fCurrPara is set to m_fPara at enable and not changed here, so
            // the radius stays the same.
            if (m_fStepStartTime > m_fStepHoldTime)
            {
                m_fStepStartTime = 0;

                for (int i = 0; i < m_nShakePosints; i++)
                {
                    CameraShakePoint cameraShakePoint = m_containList[i];
                    cameraShakePoint.m_fx = (_fCurrPara * Mathf.Cos((((-1f) * i * 360f) / m_nShakePosints) * Mathf.PI / 180));
                    cameraShakePoint.m_fy = (_fCurrPara * Mathf.Sin((((-1f) * i * 360f) / m_nShakePosints) * Mathf.PI / 180));
                }
            }
            else
            {
                // 如果当前震动位置坐标下标还小于拍摄点点数，则下标加1，否则清0
                if (m_nCurrIndex < m_containList.Count - 1)
                {
                    m_nCurrIndex = m_nCurrIndex + 1;
                }
                else
                {
                    m_nCurrIndex = 0;
                }

                // 根据当前震动位置信标下标取相应的震动数据
                if (m_containList.Count > 0)
                {
                     CameraShakePoint cameraShakePoint = m_containList[m_nCurrIndex];

                                              // 相机坐标系
                    this.gameObject.transform.Translate(cameraShakePoint.m_fx, 0, 0);
                    this.gameObject.transform.Translate(0, cameraShakePoint.m_fy, 0);
                }
            }
        }
        else
        {
            _fCurrTme += Time.deltaTime;
            if (_fCurrTme > m_fPreTime)
            {
                _bPlaying = true;  
            }
        }
    }
    #endregion
}
