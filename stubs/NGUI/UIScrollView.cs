// Stand-in for NGUI's UIScrollView: a scrollable area; the content is never scrolled here.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// Puts the content back at its start. Nothing scrolls in the stand-in, so there is nothing to move.
    /// </summary>
    public void ResetPosition()
    {
    }
}
