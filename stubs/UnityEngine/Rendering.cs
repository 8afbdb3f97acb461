// Stand-in for UnityEngine (Unity 5.4 API): Renderer, MeshRenderer, SkinnedMeshRenderer and Camera (plain holders; nothing is drawn).
using System;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Renderer : Component
    {
        private Material m_material;
        private Material[] m_materials;

        public bool enabled { get; set; } = true;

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

        public Material sharedMaterial
        {
            get { return material; }
            set { material = value; }
        }

        public Material[] materials
        {
            get
            {
                if (m_materials == null)
                {
                    m_materials = new Material[] { material };
                }
                return m_materials;
            }
            set { m_materials = value; }
        }

        public Material[] sharedMaterials
        {
            get { return materials; }
            set { materials = value; }
        }

        public int sortingOrder { get; set; }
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
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }

        // The first enabled camera tagged "MainCamera" in the running world.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in World.AllObjects())
                {
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy)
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

        public int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public float aspect
        {
            get { return (float)pixelWidth / pixelHeight; }
        }

        public void Render()
        {
        }

        // Screen x, y in pixels and z as the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 v = Quaternion.Inverse(t.rotation) * (position - t.position);
            float halfH;
            float halfW;
            if (orthographic)
            {
                halfH = orthographicSize;
                halfW = halfH * aspect;
            }
            else
            {
                float z = Math.Abs(v.z) < 1E-6f ? 1E-6f : v.z;
                halfH = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
                halfW = halfH * aspect;
            }
            float sx = (v.x / halfW + 1f) * 0.5f * pixelWidth;
            float sy = (v.y / halfH + 1f) * 0.5f * pixelHeight;
            return new Vector3(sx, sy, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float z = position.z;
            float halfH;
            if (orthographic)
            {
                halfH = orthographicSize;
            }
            else
            {
                halfH = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            }
            float halfW = halfH * aspect;
            Vector3 v = new Vector3((position.x / pixelWidth * 2f - 1f) * halfW, (position.y / pixelHeight * 2f - 1f) * halfH, z);
            Transform t = transform;
            return t.position + t.rotation * v;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(origin, far - origin);
        }
    }
}
