// Stand-in for UnityEngine.Camera: keeps its settings and projects points the way Unity's
// camera does (perspective or orthographic, pixel size of its target texture or the screen).
// It draws nothing.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;
        public Color backgroundColor = new Color(0.192156866f, 0.301960796f, 0.474509805f, 0.0196078438f);

        // The camera of the current scene's "Main Camera" object.
        public static Camera main
        {
            get
            {
                GameObject go = SceneStandIn.FindOrCreate("Main Camera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        // Half extents of the view at distance 1 (perspective) or of the view box (orthographic).
        void HalfExtents(out float halfWidth, out float halfHeight)
        {
            halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            halfWidth = halfHeight * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float hw, hh;
            HalfExtents(out hw, out hh);
            if (orthographic)
                return new Vector3(0.5f + local.x / (2f * hw), 0.5f + local.y / (2f * hh), local.z);
            if (local.z == 0f) return new Vector3(0.5f, 0.5f, 0f);
            return new Vector3(0.5f + local.x / (local.z * 2f * hw), 0.5f + local.y / (local.z * 2f * hh), local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        // A ray from the near plane through the given pixel.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Transform t = transform;
            float hw, hh;
            HalfExtents(out hw, out hh);
            float vx = (position.x / pixelWidth) * 2f - 1f;
            float vy = (position.y / pixelHeight) * 2f - 1f;
            Quaternion rot = t.rotation;
            if (orthographic)
            {
                Vector3 origin = t.position + rot * new Vector3(vx * hw, vy * hh, nearClipPlane);
                return new Ray(origin, rot * Vector3.forward);
            }
            Vector3 dir = rot * new Vector3(vx * hw, vy * hh, 1f);
            return new Ray(t.position + dir * nearClipPlane, dir);
        }

        public void RenderWithShader(Shader shader, string replacementTag) { }
    }
}
