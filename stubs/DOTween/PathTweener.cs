// Stand-in for DOTween (DG.Tweening): a tween moving a Transform along waypoints, and the component that runs it each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Moves the target's world position from where it was along the waypoints over the duration:
    /// straight lines for PathType.Linear, a Catmull-Rom curve through the points for CatmullRom.
    /// Each stretch between two points takes a share of the time matching its length.
    /// </summary>
    internal class PathTweener : Tweener
    {
        readonly Transform target;
        readonly Vector3[] points;
        readonly float[] ends;
        readonly float duration;
        readonly PathType pathType;
        float elapsed;

        internal PathTweener(Transform target, Vector3[] waypoints, float duration, PathType pathType)
        {
            this.target = target;
            this.duration = duration;
            this.pathType = pathType;

            List<Vector3> list = new List<Vector3>();
            list.Add(target.position);
            for (int i = 0; i < waypoints.Length; i++)
            {
                if (i == 0 && Vector3.Distance(waypoints[0], target.position) < 0.0001f)
                {
                    continue;
                }
                list.Add(waypoints[i]);
            }
            points = list.ToArray();

            ends = new float[points.Length];
            float total = 0f;
            for (int i = 1; i < points.Length; i++)
            {
                total += Vector3.Distance(points[i - 1], points[i]);
                ends[i] = total;
            }
            for (int i = 1; i < points.Length; i++)
            {
                ends[i] = total > 0f ? ends[i] / total : (float)i / (points.Length - 1);
            }
        }

        internal override bool Advance(float deltaTime)
        {
            if (IsComplete)
            {
                return false;
            }
            if (target == null)
            {
                IsComplete = true;
                return false;
            }
            elapsed += deltaTime;
            float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
            target.position = Evaluate(ApplyEase(t));
            if (t >= 1f)
            {
                IsComplete = true;
                return false;
            }
            return true;
        }

        Vector3 Evaluate(float t)
        {
            if (points.Length == 1)
            {
                return points[0];
            }
            int seg = 1;
            while (seg < points.Length - 1 && t > ends[seg])
            {
                seg++;
            }
            float start = ends[seg - 1];
            float length = ends[seg] - start;
            float u = length > 0f ? Mathf.Clamp01((t - start) / length) : 1f;

            Vector3 p1 = points[seg - 1];
            Vector3 p2 = points[seg];
            if (pathType != PathType.CatmullRom)
            {
                return Vector3.Lerp(p1, p2, u);
            }
            Vector3 p0 = seg >= 2 ? points[seg - 2] : p1;
            Vector3 p3 = seg + 1 < points.Length ? points[seg + 1] : p2;
            float u2 = u * u;
            float u3 = u2 * u;
            return 0.5f * ((2f * p1)
                + (p2 - p0) * u
                + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2
                + (3f * p1 - p0 - 3f * p2 + p3) * u3);
        }
    }

    /// <summary>
    /// Runs the path tweens of its object each frame on the engine clock; added by DOPath.
    /// </summary>
    public class DOTweenRunner : MonoBehaviour
    {
        readonly List<Tween> tweens = new List<Tween>();

        internal void Add(Tween tween)
        {
            tweens.Add(tween);
            enabled = true;
        }

        void Update()
        {
            float delta = Time.deltaTime;
            Tween[] running = tweens.ToArray();
            for (int i = 0; i < running.Length; i++)
            {
                if (!running[i].Advance(delta))
                {
                    tweens.Remove(running[i]);
                }
            }
        }
    }
}
