using UnityEngine;

/// <summary>
/// Very simple script that sets the target object's active state when clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
    public GameObject target;
    public bool state = true;

    void OnClick ()
    {
        // Every click sets the same state rather than flipping it.
        if (target != null) NGUITools.SetActive(target, state);
    }
}
