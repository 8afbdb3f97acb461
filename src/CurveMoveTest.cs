/*
 * Runs a curved-motion test on this object. StartTest parses m_Param into a CurveMoveInfo, records
 * the start time and raises m_IsImpacting. Each Update then asks the info for the displacement at
 * the elapsed time and applies it through a CharacterController, until the info's end time passes.
 */
using UnityEngine;

public class CurveMoveTest : MonoBehaviour 
{
    private CurveMoveInfo m_CurveMoveInfo;
    private float m_StartTime;
    private bool m_IsImpacting;
    public string m_Param = "0 0.5 0 20 0 0 -9.81 0";
    private Vector3 m_StartPos;
    public Vector3 OriginalPos;
    public float MaxHeight;
    public float Acceleration;

    void Start () 
    {
        m_StartPos = transform.position;
    }
	
    void Update () 
    {
        if(m_IsImpacting)
        {
            if(Time.time - m_StartTime <= m_CurveMoveInfo.GetEndTime())
            {
                float time = Time.time - m_StartTime;
                Vector3 move = m_CurveMoveInfo.GetMotionByTime(time, this.transform.rotation, Time.deltaTime);
                // A CharacterController is added on first use if the object lacks one, so Move
                // always has a target.
                CharacterController cc = GetComponent<CharacterController>();
                if(null == cc)
                {
                    cc = gameObject.AddComponent<CharacterController>();
                }

                cc.Move(move);
            }
            else
            {
                Debug.Log("time out");
                m_IsImpacting = false;
            }
        }
    }

    [ContextMenu("StartTest")]
    public void StartTest()
    {
        m_CurveMoveInfo = new CurveMoveInfo(m_Param);
        m_StartTime = Time.time;
        m_IsImpacting = true;
    }
}
