// Stand-in for UnityEngine (Unity 5.4 API): Collider, BoxCollider, CharacterController, Physics, RaycastHit and LayerMask (controllers slide along box colliders on a flat ground; no rigid bodies).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        // Takes part in the physics: enabled, on an active object of the running world.
        internal bool IsLive
        {
            get { return !m_destroyed && enabled && (object)m_gameObject != null && m_gameObject.m_inWorld && m_gameObject.activeInHierarchy; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // The box in world space, axis-aligned (the object's scale applies, its rotation does not).
        internal void WorldBox(out Vector3 min, out Vector3 max)
        {
            transform.WorldBox(center, size, out min, out max);
        }
    }

    // An upright capsule that Move and SimpleMove slide along the box colliders of the layers that
    // its own layer collides with (Physics.LayersCollide), as Unity's collide-and-slide does: it
    // stops at a wall, slides along it and rounds a corner. A box it already stands in does not
    // stop it, so it can walk out. Other controllers do not stop it. The ground is the plane y = 0.
    public class CharacterController : Collider
    {
        // Unity's default skin width: a grounded controller rests this far above the ground.
        private const float SkinWidth = 0.08f;
        // A box entered by less than this at the start of a move still stops the controller (it
        // is only touching).
        private const float Touching = 0.01f;

        public Vector3 center { get; set; }
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;

        public CollisionFlags Move(Vector3 motion)
        {
            if (m_destroyed)
            {
                return CollisionFlags.None;
            }
            return Slide(motion, transform.position.y + motion.y);
        }

        // Moves at speed (units per second, y ignored) for this frame, resting on the ground.
        public bool SimpleMove(Vector3 speed)
        {
            if (m_destroyed)
            {
                return false;
            }
            Slide(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime, SkinWidth);
            return true;
        }

        // Walks the motion on the plane in steps shorter than the radius; after each step the
        // circle of the capsule is pushed out of every blocking box it entered.
        private CollisionFlags Slide(Vector3 motion, float y)
        {
            Transform t = transform;
            Vector3 start = t.position;
            float r = Math.Max(radius, 0.001f);
            float bottom = y + center.y - Math.Max(height, 2f * r) * 0.5f;
            float top = bottom + Math.Max(height, 2f * r);
            List<Vector4> boxes = new List<Vector4>();
            foreach (Component c in World.Shapes)
            {
                BoxCollider box = c as BoxCollider;
                if (box == null || !box.IsLive || !Physics.LayersCollide(m_gameObject.layer, box.gameObject.layer))
                {
                    continue;
                }
                Vector3 min;
                Vector3 max;
                box.WorldBox(out min, out max);
                bool overlapsY = min.y < top && max.y > bottom;
                bool nearPath = min.x < Math.Max(start.x, start.x + motion.x) + r && max.x > Math.Min(start.x, start.x + motion.x) - r
                    && min.z < Math.Max(start.z, start.z + motion.z) + r && max.z > Math.Min(start.z, start.z + motion.z) - r;
                if (overlapsY && nearPath && Depth(min.x, min.z, max.x, max.z, start.x, start.z, r) < Touching)
                {
                    boxes.Add(new Vector4(min.x, min.z, max.x, max.z));
                }
            }
            float length = (float)Math.Sqrt(motion.x * motion.x + motion.z * motion.z);
            int steps = Math.Max(1, (int)Math.Ceiling(length / (r * 0.5f)));
            float x = start.x;
            float z = start.z;
            bool hit = false;
            for (int i = 0; i < steps; i++)
            {
                x += motion.x / steps;
                z += motion.z / steps;
                for (int pass = 0; pass < 2; pass++)
                {
                    foreach (Vector4 b in boxes)
                    {
                        hit |= PushOut(b, ref x, ref z, r);
                    }
                }
            }
            t.position = new Vector3(x, y, z);
            return hit ? CollisionFlags.Sides : CollisionFlags.None;
        }

        // How deep a circle at (x, z) reaches into the box (0 when apart).
        private static float Depth(float minX, float minZ, float maxX, float maxZ, float x, float z, float r)
        {
            float dx = x - Math.Max(minX, Math.Min(x, maxX));
            float dz = z - Math.Max(minZ, Math.Min(z, maxZ));
            float d = (float)Math.Sqrt(dx * dx + dz * dz);
            if (d == 0f)
            {
                return r + Math.Min(Math.Min(x - minX, maxX - x), Math.Min(z - minZ, maxZ - z));
            }
            return Math.Max(0f, r - d);
        }

        // Moves the circle out of the box (x, y = min x, z; z, w = max x, z) along the shortest way.
        private static bool PushOut(Vector4 b, ref float x, ref float z, float r)
        {
            float dx = x - Math.Max(b.x, Math.Min(x, b.z));
            float dz = z - Math.Max(b.y, Math.Min(z, b.w));
            float d2 = dx * dx + dz * dz;
            if (d2 >= r * r)
            {
                return false;
            }
            if (d2 > 1E-12f)
            {
                float d = (float)Math.Sqrt(d2);
                x += dx / d * (r - d);
                z += dz / d * (r - d);
                return true;
            }
            float left = x - b.x;
            float right = b.z - x;
            float down = z - b.y;
            float up = b.w - z;
            float least = Math.Min(Math.Min(left, right), Math.Min(down, up));
            if (least == left)
            {
                x = b.x - r;
            }
            else if (least == right)
            {
                x = b.z + r;
            }
            else if (least == down)
            {
                z = b.y - r;
            }
            else
            {
                z = b.w + r;
            }
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        private const int IgnoreRaycastLayer = 2;

        // The project's layer collision matrix (its physics settings are not in the snapshot; this
        // is what the code relies on): a player (Char, or Stealth while hidden) is stopped by the
        // map's blocks (Box) and by a bomb once its owner has stepped away from it (Bomb); a fresh
        // bomb (Water) and the other layers let it through.
        private static readonly int[] s_playerLayers = { 8, 11 };
        private static readonly int[] s_blockingLayers = { 9, 10 };

        internal static bool LayersCollide(int a, int b)
        {
            return (Array.IndexOf(s_playerLayers, a) >= 0 && Array.IndexOf(s_blockingLayers, b) >= 0)
                || (Array.IndexOf(s_playerLayers, b) >= 0 && Array.IndexOf(s_blockingLayers, a) >= 0);
        }

        // The nearest box collider (of any layer but Ignore Raycast) that the ray enters within
        // maxDistance; a box the ray starts in is not hit, as in Unity. Controllers are not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f)
            {
                return false;
            }
            float best = maxDistance;
            bool found = false;
            foreach (Component c in World.Shapes)
            {
                BoxCollider box = c as BoxCollider;
                if (box == null || !box.IsLive || box.gameObject.layer == IgnoreRaycastLayer)
                {
                    continue;
                }
                Vector3 min;
                Vector3 max;
                box.WorldBox(out min, out max);
                float enter;
                if (Enters(origin, dir, min, max, out enter) && enter <= best)
                {
                    best = enter;
                    found = true;
                }
            }
            if (found)
            {
                hitInfo = new RaycastHit { point = origin + dir * best };
            }
            return found;
        }

        // Where a ray from outside the box enters it (slab test).
        private static bool Enters(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float enter)
        {
            enter = 0f;
            float near = 0f;
            float far = float.PositiveInfinity;
            bool inside = true;
            float[] os = { o.x, o.y, o.z };
            float[] ds = { d.x, d.y, d.z };
            float[] mins = { min.x, min.y, min.z };
            float[] maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                inside &= os[i] > mins[i] && os[i] < maxs[i];
                if (Math.Abs(ds[i]) < 1E-9f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i];
                float t2 = (maxs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            enter = near;
            return !inside;
        }
    }

    public struct LayerMask
    {
        // Unity's built-in layers and the project's user layers (from 8).
        private static readonly Dictionary<string, int> s_layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "Char", 8 }, { "Bomb", 9 }, { "Box", 10 }, { "Stealth", 11 }
        };

        public static int NameToLayer(string layerName)
        {
            int layer;
            return layerName != null && s_layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }
}
