// Stand-in for NGUI's SpringPosition: moves the object toward a target position, snapping when close.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
    public Vector3 target = Vector3.zero;

    /// <summary>
    /// How fast the object closes in: the share of the distance left covered a second grows with it.
    /// </summary>
    public float strength = 10f;

    public bool worldSpace = false;
    public bool ignoreTimeScale = false;
    public bool updateScrollView = false;

    protected virtual void Update()
    {
        Transform t = transform;
        Vector3 current = worldSpace ? t.position : t.localPosition;
        float f = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
        Vector3 next = Vector3.Lerp(current, target, f);
        bool arrived = Vector3.Distance(next, target) < 0.1f;
        if (arrived)
        {
            next = target;
        }
        if (worldSpace)
        {
            t.position = next;
        }
        else
        {
            t.localPosition = next;
        }
        if (arrived)
        {
            enabled = false;
        }
    }

    /// <summary>
    /// Gets or adds the spring on the object and starts it toward pos (local position).
    /// </summary>
    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPosition>();
        }
        sp.target = pos;
        sp.strength = strength;
        if (!sp.enabled)
        {
            sp.enabled = true;
        }
        return sp;
    }
}
