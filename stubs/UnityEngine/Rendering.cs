// Stand-in for UnityEngine (Unity 5.4 API): Renderer, MeshRenderer, SkinnedMeshRenderer and Camera (plain holders; nothing is drawn).
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_material;
        private Material[] m_materials;

        public Material material
        {
            get
            {
                if (m_material == null)
                {
                    m_material = new Material();
                }
                return m_material;
            }
            set { m_material = value; }
        }

        public Material[] materials
        {
            get
            {
                if (m_materials == null)
                {
                    m_materials = new Material[] { material };
                }
                // The same array comes back on every get here, so setting an element changes the
                // renderer; Unity returns a copy.
                return m_materials;
            }
            set { m_materials = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public RenderTexture targetTexture { get; set; }

        // The first enabled camera on an active object tagged "MainCamera" in the running world.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in World.AllObjects())
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled)
                        {
                            return c;
                        }
                    }
                }
                return null;
            }
        }

        private int PixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        private int PixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        /// <summary>
        /// Draws nothing in this stub; Unity renders the camera's view.
        /// </summary>
        public void Render()
        {
        }

        // The view half-extents at distance z in front of the camera.
        private void HalfSize(float z, out float halfW, out float halfH)
        {
            halfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180.0) * z;
            halfW = halfH * PixelWidth / PixelHeight;
        }

        // Screen x, y in pixels (origin bottom left) and z as the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 v = Quaternion.Inverse(t.rotation) * (position - t.position);
            float halfW;
            float halfH;
            HalfSize(Math.Abs(v.z) < 1E-6f ? 1E-6f : v.z, out halfW, out halfH);
            return new Vector3((v.x / halfW + 1f) * 0.5f * PixelWidth, (v.y / halfH + 1f) * 0.5f * PixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfW;
            float halfH;
            HalfSize(position.z, out halfW, out halfH);
            Vector3 v = new Vector3((position.x / PixelWidth * 2f - 1f) * halfW, (position.y / PixelHeight * 2f - 1f) * halfH, position.z);
            Transform t = transform;
            return t.position + t.rotation * v;
        }
    }
}
