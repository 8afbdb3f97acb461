// Stand-in for UnityEngine (Unity 5.4 API): NavMesh, NavMeshAgent, NavMeshPath, NavMeshHit, NavMeshObstacle (an endless flat walkable plane at y = 0, straight paths).
using System;

namespace UnityEngine
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; internal set; }
        public float distance { get; internal set; }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_corners = new Vector3[0];

        public NavMeshPath()
        {
            status = NavMeshPathStatus.PathInvalid;
        }

        public Vector3[] corners
        {
            get { return (Vector3[])m_corners.Clone(); }
        }

        public NavMeshPathStatus status { get; internal set; }

        internal NavMeshPath Copy()
        {
            NavMeshPath p = new NavMeshPath();
            p.m_corners = (Vector3[])m_corners.Clone();
            p.status = status;
            return p;
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // The nearest walkable point is straight below (or above) on the plane.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            float distance = Math.Abs(sourcePosition.y);
            NavMeshHit h = new NavMeshHit();
            bool found = distance <= maxDistance;
            h.position = found ? new Vector3(sourcePosition.x, 0f, sourcePosition.z) : new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            h.distance = found ? distance : float.PositiveInfinity;
            hit = h;
            return found;
        }

        internal static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, NavMeshPath path)
        {
            path.m_corners = new Vector3[] { OnPlane(sourcePosition), OnPlane(targetPosition) };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        internal static Vector3 OnPlane(Vector3 v)
        {
            return new Vector3(v.x, 0f, v.z);
        }
    }

    public class NavMeshAgent : Behaviour
    {
        private NavMeshPath m_path;
        private int m_nextCorner;
        private bool m_stopped;

        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float angularSpeed { get; set; } = 120f;
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public float stoppingDistance { get; set; }

        public bool isOnNavMesh
        {
            get { return !m_destroyed && enabled && (object)gameObject != null && gameObject.activeInHierarchy; }
        }

        public bool isPathStale
        {
            get { return false; }
        }

        public bool pathPending
        {
            get { return false; }
        }

        public NavMeshPath path
        {
            get { return m_path == null ? new NavMeshPath() : m_path.Copy(); }
            set
            {
                if (value == null || value.status == NavMeshPathStatus.PathInvalid || value.m_corners.Length == 0)
                {
                    ResetPath();
                    return;
                }
                m_path = value.Copy();
                m_nextCorner = 1;
            }
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            return NavMesh.CalculatePath(transform.position, targetPosition, path);
        }

        // Length of the path still ahead: to the next corner, then corner to corner.
        public float remainingDistance
        {
            get
            {
                if (m_path == null)
                {
                    return 0f;
                }
                Vector3[] c = m_path.m_corners;
                Vector3 at = NavMesh.OnPlane(transform.position);
                float d = 0f;
                for (int i = Math.Min(m_nextCorner, c.Length); i < c.Length; i++)
                {
                    d += Vector3.Distance(at, c[i]);
                    at = c[i];
                }
                return d;
            }
        }

        public void Stop()
        {
            m_stopped = true;
        }

        public void Resume()
        {
            m_stopped = false;
        }

        private void ResetPath()
        {
            m_path = null;
            m_nextCorner = 0;
        }

        internal void OnDisabledByEngine()
        {
            ResetPath();
        }

        // One frame of movement along the path at speed, stopping within stoppingDistance of its
        // end; the agent faces where it goes. Run by the engine after the coroutines.
        internal void Step(float dt)
        {
            if (m_path == null || m_stopped || !isOnNavMesh || remainingDistance <= stoppingDistance)
            {
                return;
            }
            Transform t = transform;
            Vector3 pos = NavMesh.OnPlane(t.position);
            float budget = speed * dt;
            Vector3 moveDir = Vector3.zero;
            Vector3[] c = m_path.m_corners;
            while (budget > 0f && m_nextCorner < c.Length)
            {
                float left = remainingDistance - stoppingDistance;
                Vector3 to = c[m_nextCorner] - pos;
                float dist = to.magnitude;
                float step = Math.Min(budget, Math.Min(dist, Math.Max(0f, left)));
                if (dist > 1E-6f)
                {
                    moveDir = to / dist;
                    pos += moveDir * step;
                    t.position = pos;
                }
                budget -= step;
                if (step < dist)
                {
                    break;
                }
                m_nextCorner++;
            }
            t.position = pos;
            if (moveDir.sqrMagnitude > 0f)
            {
                t.rotation = Quaternion.LookRotation(moveDir);
            }
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving { get; set; }
        public Vector3 center { get; set; }
    }
}
