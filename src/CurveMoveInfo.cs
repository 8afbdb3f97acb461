using UnityEngine;

/// <summary>
/// 曲线运动参数："开始时间 结束时间 初速度xyz 加速度xyz"，速度和加速度是本地坐标。
/// </summary>
public class CurveMoveInfo
{
    private float m_StartTime;
    private float m_EndTime;
    private Vector3 m_Speed;
    private Vector3 m_Acceleration;

    public CurveMoveInfo(string param)
    {
        // Needs at least eight space-separated numbers, or it throws. Extra spaces are skipped.
        string[] values = param.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        m_StartTime = float.Parse(values[0]);
        m_EndTime = float.Parse(values[1]);
        m_Speed = new Vector3(float.Parse(values[2]), float.Parse(values[3]), float.Parse(values[4]));
        m_Acceleration = new Vector3(float.Parse(values[5]), float.Parse(values[6]), float.Parse(values[7]));
    }

    public float GetEndTime()
    {
        return m_EndTime;
    }

    /// <summary>
    /// 返回从 time - deltaTime 到 time 这一帧的位移（世界坐标）。
    /// </summary>
    public Vector3 GetMotionByTime(float time, Quaternion rotation, float deltaTime)
    {
        // Both ends are clamped to the start time, so there is no motion before it. A frame that
        // spans the start counts only its later part.
        float t1 = Mathf.Max(time - m_StartTime, 0);
        float t0 = Mathf.Max(time - deltaTime - m_StartTime, 0);
        // For example, speed 2, acceleration 4, t0 0, t1 0.5 gives 2·0.5 + 4·0.125 = 1.5. Time is
        // not capped at the end time.
        Vector3 motion = m_Speed * (t1 - t0) + m_Acceleration * ((t1 * t1 - t0 * t0) / 2);
        return rotation * motion;
    }
}
