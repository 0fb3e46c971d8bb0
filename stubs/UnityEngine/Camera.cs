// Stand-in for UnityEngine.Camera: view settings and the screen/viewport/world conversions, without rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;

        float? fixedAspect;
        /// <summary>
        /// Once set, this value is kept for good: Unity's ResetAspect, which goes back to the pixel
        /// ratio, has no counterpart here.
        /// </summary>
        public float aspect
        {
            get { return fixedAspect ?? (pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight); }
            set { fixedAspect = value; }
        }

        public Rect pixelRect
        {
            get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras) if (c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (Object o in FindObjectsOfType(typeof(Camera))) if (((Camera)o).enabled) list.Add((Camera)o);
                return list.ToArray();
            }
        }

        // Camera space here is the transform's local space without scale: x right, y up, z forward.
        Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
        Vector3 FromCamera(Vector3 local) { return transform.position + transform.rotation * local; }

        public Matrix4x4 worldToCameraMatrix
        {
            get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
        }
        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
                float h = orthographicSize, w = h * aspect;
                return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = ToCamera(position);
            float halfH = orthographic ? orthographicSize : c.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float halfW = halfH * aspect;
            if (halfH == 0f || halfW == 0f) return new Vector3(0.5f, 0.5f, c.z);
            return new Vector3(c.x / halfW * 0.5f + 0.5f, c.y / halfH * 0.5f + 0.5f, c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfH = orthographic ? orthographicSize : position.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float halfW = halfH * aspect;
            return FromCamera(new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z));
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.width == 0f ? 0f : (position.x - p.x) / p.width, p.height == 0f ? 0f : (position.y - p.y) / p.height, position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
    }
}
