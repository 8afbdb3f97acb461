// Stand-in for UnityEngine (Unity 5.4 API): Collider, BoxCollider, CharacterController, Physics, RaycastHit and LayerMask (no physics is simulated).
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
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    // Moves its transform as asked, through anything (there are no other shapes); the ground is
    // the plane y = 0.
    public class CharacterController : Collider
    {
        // Unity's default skin width: a grounded controller rests this far above the ground.
        private const float SkinWidth = 0.08f;

        public Vector3 center { get; set; }
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;

        public CollisionFlags Move(Vector3 motion)
        {
            if (!m_destroyed)
            {
                transform.position = transform.position + motion;
            }
            return CollisionFlags.None;
        }

        // Moves at speed (units per second, y ignored) for this frame, resting on the ground.
        public bool SimpleMove(Vector3 speed)
        {
            if (m_destroyed)
            {
                return false;
            }
            Vector3 p = transform.position + new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
            p.y = SkinWidth;
            transform.position = p;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        // Nothing is ever hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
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
