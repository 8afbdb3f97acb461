/*
 * Tracks one visual effect: when to show it and when it expires. It fetches the effect object from
 * the pool either immediately or after a delay. When a timed effect runs out, it marks itself dead
 * so the owning list can dispose it.
 */
using UnityEngine;

public class FxNode : System.IDisposable
{
    public FxType EffectType;
    public GameObject ObjEffect;
    public bool IsDead;

    /// <summary>
    /// Absolute expiry time (Time.time plus lifetime), checked only for FxType.Time nodes.
    /// </summary>
    private float m_WaitTime;

    /// <summary>
    /// Absolute show time; with zero delay the object is created inside Set instead.
    /// </summary>
    private float m_DeleyShowTime;

    private string m_EffectName;

    private Transform m_EffectParent;
    private bool m_HasParent;

    private Vector3 m_Pos;

    /// <summary>
    /// True once a fetch has been attempted, even if the pool returned null, so a missing effect is
    /// not requested again.
    /// </summary>
    private bool m_LoadDisplayObject;

    public FxNode()
    {
    }

    public virtual void Set(Transform parent, string effect, FxType type, float deleyTime = 0, float time = 0)
    {
        EffectType = type;
        // Both times are measured from the Set call. At Time.time 10 with deleyTime 0.5 and time
        // 2, the effect appears at 10.5 and expires at 12, not 12.5.
        m_WaitTime = Time.time + time;
        m_DeleyShowTime = Time.time + deleyTime;
        m_EffectName = effect;
        m_EffectParent = parent;
        m_HasParent = true;
        m_LoadDisplayObject = false;

        if (deleyTime <= 0f)
        {
            CreateEffectDisplayObject();
        }
    }

    public virtual void Set(Vector3 pos, string effect, FxType type, float deleyTime = 0, float time = 0)
    {
        EffectType = type;
        m_WaitTime = Time.time + time;
        m_DeleyShowTime = Time.time + deleyTime;
        m_EffectName = effect;
        m_Pos = pos;
        m_HasParent = false;
        m_LoadDisplayObject = false;

        if (deleyTime <= 0f)
        {
            CreateEffectDisplayObject();
        }
    }

    private void CreateEffectDisplayObject()
    {
        m_LoadDisplayObject = true;
        ObjEffect = Singleton<GameResPool>.Instance.GetFxRes(m_EffectName);
        if (ObjEffect != null)
        {
            if (m_HasParent)
            {
                // A parented effect is snapped to its parent's origin, with no local rotation and
                // unit scale.
                ObjEffect.transform.parent = m_EffectParent;
                ObjEffect.transform.localPosition = Vector3.zero;
                ObjEffect.transform.localEulerAngles = Vector3.zero;
                ObjEffect.transform.localScale = Vector3.one;
            }
            else
            {
                ObjEffect.transform.position = m_Pos;
            }
        }
    }

    public virtual void Dispose()
    {
        if (ObjEffect != null)
        {
            Singleton<GameResPool>.Instance.ReturnUnitRes(m_EffectName, ObjEffect);
            ObjEffect = null;
        }
        // All state is reset after the object goes back to the pool.
        IsDead = false;
        m_WaitTime = 0f;
        m_DeleyShowTime = 0f;
        m_LoadDisplayObject = false;
        m_EffectParent = null;
    }

    public virtual void Update()
    {
        if (!m_LoadDisplayObject)
        {
            if (!Singleton<SceneInterface>.Instance.CheckTimeout(m_DeleyShowTime))
            {
                return;
            }
            else
            {
                CreateEffectDisplayObject();
            }
        }

        // Other effect types never set IsDead here; they stay in the manager's list until IsDead
        // is set from outside.
        if (this.EffectType == FxType.Time)
        {
            if (!IsDead)
            {
                if (Singleton<SceneInterface>.Instance.CheckTimeout(m_WaitTime))
                {
                    IsDead = true;
                }
            }
        }
    }
}
