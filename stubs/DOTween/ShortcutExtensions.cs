// Stand-in for DOTween (DG.Tweening): the Transform shortcut DOPath.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Moves the transform from where it is along the waypoints (world positions) over the
        /// duration, on the engine clock. The path mode and resolution do not change the motion here.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            PathTweener tween = new PathTweener(target, path ?? new Vector3[0], duration, pathType);
            DOTweenRunner runner = target.gameObject.GetComponent<DOTweenRunner>();
            if (runner == null)
            {
                runner = target.gameObject.AddComponent<DOTweenRunner>();
            }
            runner.Add(tween);
            return tween;
        }
    }
}
