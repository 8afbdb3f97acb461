// Stand-in for NGUI's UIDrawCall: nothing is drawn here, so widgets never have one.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public int renderQueue = 3000;
}
