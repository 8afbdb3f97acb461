/*
 * Moves the kill soul effect along a waypoint path from the dead player to the killer. Init builds
 * raised, jittered waypoints along the straight line between them. Each frame the object steers
 * toward the current waypoint, tracking the live fighter on the final legs, and it returns itself
 * to the pool on arrival.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PlayerFlySoul : MonoBehaviour
{
    public Fighter m_tarFighter;
    public Vector3 m_kTarPos = Vector3.zero;
    public Vector3 m_kStartPos = Vector3.zero;

    public float m_fAngle = 15;
    public float m_fMoveSpeed = 4.5f;

    public int m_nStep = 2;
    public float m_fMaxXYLength = 1f;

    int _nCurStep;
    List<Vector3> _lstStepTarPos = new List<Vector3>();
    Vector3 _kStepTargetPos = Vector3.zero;

    void Awake()
    {
    }

    public void Init()
    {
        // Clearing first matters because pooled objects reuse this list.
        _lstStepTarPos.Clear();
        Vector3 dir = m_kTarPos - m_kStartPos;
        float totalDistance = Vector3.Distance(m_kTarPos, m_kStartPos);
        float stepLength = totalDistance / m_nStep;
        _nCurStep = 0;
        dir.Normalize();

        // Example: start (0,0,0), target (4,0,0) and m_nStep 2 give points at x 0 and x 2. Each is
        // lifted 0.8 to 2.8 units up and shifted up to 0.8 along (0,0,1), and the target is
        // appended last.
        for (int i = 0; i < m_nStep; i++)
        {
            Vector3 stepPos = m_kStartPos + i * stepLength * dir;
            Vector3 stepTarPos = Vector3.Cross(dir, new Vector3(1, 0, 0));
            Vector3 stepTarPos2 = Vector3.Cross(dir, new Vector3(0, 1, 0));
            float temp = UnityEngine.Random.Range(-0.8f, 0.8f);
            float distance = UnityEngine.Random.Range(0.8f, 2.8f);
            // This overrides the first cross product, so the lift is always along world up.
            stepTarPos = new Vector3(0, 1, 0);
            stepPos = stepPos + stepTarPos * distance * m_fMaxXYLength + stepTarPos2 * temp * m_fMaxXYLength;

            _lstStepTarPos.Add(stepPos);
        }

        _lstStepTarPos.Add(m_kTarPos);
    }

    void Update()
    {
        UpdateMutiStep();
    }

    void UpdateMutiStep()
    {
        if (_lstStepTarPos.Count < 1)
        {
            return;
        }

        _kStepTargetPos = _lstStepTarPos[_nCurStep];
        if (m_tarFighter != null)
        {
            // From index m_nStep - 1 onward, the aim is the fighter's current position, so the
            // soul follows a moving killer.
            if (_nCurStep >= m_nStep - 1)
            {
                _kStepTargetPos = m_tarFighter.position;
            }
        }
        else
        {
            if (_nCurStep >= m_nStep - 1)
            {
                _kStepTargetPos = m_kTarPos;
            }
        }

        float dis = Vector3.Distance(transform.position, _kStepTargetPos);
        if (dis < 0.2f)
        {
            if (_nCurStep < _lstStepTarPos.Count - 1)
            {
                _nCurStep++;
            }
            else
            {
                Singleton<GameResPool>.Instance.ReturnUnitRes("fx_jisha", gameObject);
            }
        }
        else
        {
            transform.LookAt(_kStepTargetPos);
            // Pitches up by m_fAngle degrees while at least 1 unit away, easing to 0 near the
            // waypoint, which curves the path.
            float a = -m_fAngle * Mathf.Min(1, Vector3.Distance(transform.position, _kStepTargetPos));
            transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(a, -90, 90), 0, 0);

            // A fixed per-frame step (4.5 × 0.033 ≈ 0.15 units by default), capped at the
            // remaining distance.
            transform.Translate(Vector3.forward * Mathf.Min(m_fMoveSpeed * 0.033f, dis));
        }
    }
}
