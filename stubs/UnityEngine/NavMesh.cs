// Stand-in for UnityEngine (Unity 5.4 API): NavMesh, NavMeshAgent, NavMeshPath, NavMeshHit, NavMeshObstacle (a flat walkable surface cut by carving obstacles, grid paths around them).
using System;
using System.Collections.Generic;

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

    // The walkable surface is a plane at y = Surface, cut by the boxes of the carving obstacles (as
    // their carving cuts a baked mesh). Paths are searched on a grid of GridStep over the plane, in
    // eight directions, and run straight between the turns.
    public static class NavMesh
    {
        public const int AllAreas = -1;
        // A baked mesh lies a little above the ground it was built from; the game puts its agents
        // back at this height (CommonValue.PlayerOffset), where a grounded CharacterController
        // rests (its skin width above the ground at y = 0).
        internal const float Surface = 0.08f;
        // How far a carve reaches past its obstacle's box (the radius the mesh is baked for).
        private const float CarveMargin = 0.01f;
        private const float GridStep = 0.5f;
        // The sample spacing when a straight line is checked for carves.
        private const float LineStep = 0.05f;

        // The carved boxes on the plane: x, y = min x, z; z, w = max x, z.
        internal static List<Vector4> Carves()
        {
            List<Vector4> carves = new List<Vector4>();
            foreach (Component c in World.Shapes)
            {
                NavMeshObstacle o = c as NavMeshObstacle;
                if (o != null && o.carving && o.isActiveAndEnabled)
                {
                    Vector3 min;
                    Vector3 max;
                    o.WorldBox(out min, out max);
                    carves.Add(new Vector4(min.x - CarveMargin, min.z - CarveMargin, max.x + CarveMargin, max.z + CarveMargin));
                }
            }
            return carves;
        }

        internal static bool IsFree(List<Vector4> carves, float x, float z)
        {
            foreach (Vector4 b in carves)
            {
                if (x >= b.x && x <= b.z && z >= b.y && z <= b.w)
                {
                    return false;
                }
            }
            return true;
        }

        internal static bool IsLineFree(List<Vector4> carves, Vector3 from, Vector3 to)
        {
            float length = Vector3.Distance(OnPlane(from), OnPlane(to));
            int steps = Math.Max(1, (int)Math.Ceiling(length / LineStep));
            for (int i = 0; i <= steps; i++)
            {
                Vector3 p = Vector3.Lerp(from, to, (float)i / steps);
                if (!IsFree(carves, p.x, p.z))
                {
                    return false;
                }
            }
            return true;
        }

        // The nearest walkable point within maxDistance: the point on the surface below (or above)
        // the source, or, when a carve covers it, the nearest point just outside that carve or on
        // the grid.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            List<Vector4> carves = Carves();
            float sx = sourcePosition.x;
            float sz = sourcePosition.z;
            float dy = Math.Abs(sourcePosition.y - Surface);
            List<Vector2> candidates = new List<Vector2> { new Vector2(sx, sz) };
            if (!IsFree(carves, sx, sz))
            {
                const float Out = 0.001f;
                foreach (Vector4 b in carves)
                {
                    if (sx >= b.x && sx <= b.z && sz >= b.y && sz <= b.w)
                    {
                        candidates.Add(new Vector2(b.x - Out, sz));
                        candidates.Add(new Vector2(b.z + Out, sz));
                        candidates.Add(new Vector2(sx, b.y - Out));
                        candidates.Add(new Vector2(sx, b.w + Out));
                    }
                }
                float reach = Math.Min(maxDistance, 10f);
                for (float gx = (float)Math.Floor((sx - reach) / GridStep) * GridStep; gx <= sx + reach; gx += GridStep)
                {
                    for (float gz = (float)Math.Floor((sz - reach) / GridStep) * GridStep; gz <= sz + reach; gz += GridStep)
                    {
                        candidates.Add(new Vector2(gx, gz));
                    }
                }
            }
            float best = float.PositiveInfinity;
            Vector2 at = Vector2.zero;
            foreach (Vector2 p in candidates)
            {
                float d = (float)Math.Sqrt((p.x - sx) * (p.x - sx) + (p.y - sz) * (p.y - sz) + dy * dy);
                if (d < best && IsFree(carves, p.x, p.y))
                {
                    best = d;
                    at = p;
                }
            }
            NavMeshHit h = new NavMeshHit();
            bool found = best <= maxDistance;
            h.position = found ? new Vector3(at.x, Surface, at.y) : new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            h.distance = found ? best : float.PositiveInfinity;
            hit = h;
            return found;
        }

        // A* from the grid point nearest the source to the one nearest the target (each joined to
        // its end by a free straight line). The target must be walkable. When it cannot be reached
        // the path is partial, ending at the reached grid point nearest the target.
        internal static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, NavMeshPath path)
        {
            path.m_corners = new Vector3[0];
            path.status = NavMeshPathStatus.PathInvalid;
            List<Vector4> carves = Carves();
            Vector3 source = OnPlane(sourcePosition);
            Vector3 target = OnPlane(targetPosition);
            if (!IsFree(carves, target.x, target.z))
            {
                return false;
            }
            if (IsLineFree(carves, source, target))
            {
                path.m_corners = new Vector3[] { source, target };
                path.status = NavMeshPathStatus.PathComplete;
                return true;
            }

            // The grid covers the ends and every carve, with a free step around them.
            float minX = Math.Min(source.x, target.x);
            float maxX = Math.Max(source.x, target.x);
            float minZ = Math.Min(source.z, target.z);
            float maxZ = Math.Max(source.z, target.z);
            foreach (Vector4 b in carves)
            {
                minX = Math.Min(minX, b.x);
                minZ = Math.Min(minZ, b.y);
                maxX = Math.Max(maxX, b.z);
                maxZ = Math.Max(maxZ, b.w);
            }
            float x0 = (float)Math.Floor(minX / GridStep) * GridStep - GridStep;
            float z0 = (float)Math.Floor(minZ / GridStep) * GridStep - GridStep;
            int nx = (int)Math.Ceiling((maxX - x0) / GridStep) + 2;
            int nz = (int)Math.Ceiling((maxZ - z0) / GridStep) + 2;
            bool[] free = new bool[nx * nz];
            for (int i = 0; i < nx; i++)
            {
                for (int j = 0; j < nz; j++)
                {
                    free[i * nz + j] = true;
                }
            }
            foreach (Vector4 b in carves)
            {
                for (int i = Math.Max(0, (int)Math.Ceiling((b.x - x0) / GridStep)); i < nx && x0 + i * GridStep <= b.z; i++)
                {
                    for (int j = Math.Max(0, (int)Math.Ceiling((b.y - z0) / GridStep)); j < nz && z0 + j * GridStep <= b.w; j++)
                    {
                        free[i * nz + j] = false;
                    }
                }
            }
            Func<int, Vector3> node = n => new Vector3(x0 + (n / nz) * GridStep, Surface, z0 + (n % nz) * GridStep);
            int start = NearestNode(carves, free, nx, nz, x0, z0, source);
            int goal = NearestNode(carves, free, nx, nz, x0, z0, target);
            if (start < 0 || goal < 0)
            {
                return false;
            }

            float[] cost = new float[nx * nz];
            int[] from = new int[nx * nz];
            for (int n = 0; n < cost.Length; n++)
            {
                cost[n] = float.PositiveInfinity;
                from[n] = -1;
            }
            PriorityQueue<int, float> open = new PriorityQueue<int, float>();
            cost[start] = 0f;
            open.Enqueue(start, 0f);
            int closest = start;
            float closestLeft = Vector3.Distance(node(start), target);
            while (open.Count > 0)
            {
                int n = open.Dequeue();
                if (n == goal)
                {
                    break;
                }
                int ni = n / nz;
                int nj = n % nz;
                for (int di = -1; di <= 1; di++)
                {
                    for (int dj = -1; dj <= 1; dj++)
                    {
                        int i = ni + di;
                        int j = nj + dj;
                        if ((di == 0 && dj == 0) || i < 0 || j < 0 || i >= nx || j >= nz || !free[i * nz + j])
                        {
                            continue;
                        }
                        // A diagonal step may not cut the corner of a carve.
                        if (di != 0 && dj != 0 && (!free[ni * nz + j] || !free[i * nz + nj]))
                        {
                            continue;
                        }
                        int m = i * nz + j;
                        float c = cost[n] + GridStep * (di != 0 && dj != 0 ? 1.4142135f : 1f);
                        if (c < cost[m])
                        {
                            cost[m] = c;
                            from[m] = n;
                            float left = Vector3.Distance(node(m), target);
                            if (left < closestLeft)
                            {
                                closestLeft = left;
                                closest = m;
                            }
                            open.Enqueue(m, c + left);
                        }
                    }
                }
            }
            bool complete = from[goal] >= 0 || goal == start;
            List<Vector3> corners = new List<Vector3>();
            if (complete)
            {
                corners.Add(target);
            }
            for (int n = complete ? goal : closest; n >= 0; n = from[n])
            {
                corners.Add(node(n));
            }
            corners.Add(source);
            corners.Reverse();
            path.m_corners = Straighten(corners).ToArray();
            path.status = complete ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathPartial;
            return true;
        }

        // The free grid point nearest p that a free straight line joins to p.
        private static int NearestNode(List<Vector4> carves, bool[] free, int nx, int nz, float x0, float z0, Vector3 p)
        {
            int ci = (int)Math.Round((p.x - x0) / GridStep);
            int cj = (int)Math.Round((p.z - z0) / GridStep);
            int best = -1;
            float bestDistance = float.PositiveInfinity;
            for (int i = Math.Max(0, ci - 2); i <= Math.Min(nx - 1, ci + 2); i++)
            {
                for (int j = Math.Max(0, cj - 2); j <= Math.Min(nz - 1, cj + 2); j++)
                {
                    Vector3 at = new Vector3(x0 + i * GridStep, Surface, z0 + j * GridStep);
                    float d = Vector3.Distance(at, p);
                    if (free[i * nz + j] && d < bestDistance && (IsLineFree(carves, p, at) || !IsFree(carves, p.x, p.z)))
                    {
                        best = i * nz + j;
                        bestDistance = d;
                    }
                }
            }
            return best;
        }

        // Drops repeated points and the points between two steps in the same direction.
        private static List<Vector3> Straighten(List<Vector3> points)
        {
            List<Vector3> result = new List<Vector3>();
            foreach (Vector3 p in points)
            {
                if (result.Count > 0 && Vector3.Distance(result[result.Count - 1], p) < 1E-4f)
                {
                    continue;
                }
                if (result.Count >= 2)
                {
                    Vector3 a = result[result.Count - 2];
                    Vector3 b = result[result.Count - 1];
                    Vector3 ab = (b - a).normalized;
                    Vector3 bp = (p - b).normalized;
                    if (Vector3.Distance(ab, bp) < 1E-4f)
                    {
                        result[result.Count - 1] = p;
                        continue;
                    }
                }
                result.Add(p);
            }
            return result;
        }

        internal static Vector3 OnPlane(Vector3 v)
        {
            return new Vector3(v.x, Surface, v.z);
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

        // One frame of movement along the path at speed; once within stoppingDistance of its end
        // (checked each frame, as Unity's agent brakes there) it stands. The agent faces where it
        // goes. Run by the engine after the coroutines.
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
            // A carve made across the way since the path was set: the path to its end is searched
            // again from here (it may come back partial), as Unity re-plans around new carves.
            List<Vector4> carves = NavMesh.Carves();
            if (m_nextCorner < c.Length && NavMesh.IsFree(carves, pos.x, pos.z) && !NavMesh.IsLineFree(carves, pos, c[m_nextCorner]))
            {
                NavMeshPath again = new NavMeshPath();
                if (!NavMesh.CalculatePath(pos, c[c.Length - 1], again))
                {
                    ResetPath();
                    return;
                }
                m_path = again;
                m_nextCorner = 1;
                c = again.m_corners;
            }
            while (budget > 0f && m_nextCorner < c.Length)
            {
                Vector3 to = c[m_nextCorner] - pos;
                float dist = to.magnitude;
                float step = Math.Min(budget, dist);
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

    // A box obstacle (Unity's Box shape, 1 x 1 x 1 unless a view sets its size); when carving it
    // cuts the walkable plane.
    public class NavMeshObstacle : Behaviour
    {
        public bool carving { get; set; }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // The box in world space, axis-aligned (the object's scale applies, its rotation does not).
        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            transform.WorldBox(center, size, out min, out max);
        }
    }
}
