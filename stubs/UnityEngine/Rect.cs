// Stand-in for UnityEngine (Unity 5.4 API): Rect.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        /// <summary>
        /// Unity's Rect also has center, min, max and Contains; this one has only the four values.
        /// </summary>
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y)
        {
        }

        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
    }
}
