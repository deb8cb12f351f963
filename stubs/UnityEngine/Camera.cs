// Stand-in for UnityEngine's Camera: no drawing, only the projection between world, viewport and screen (480x800).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each constructed camera joins a static list, and main returns the first live, enabled,
    /// active one tagged MainCamera. The point methods chain camera space, viewport and screen
    /// through rect, in either direction.
    /// </summary>
    public class Camera : Behaviour
    {
        static readonly List<Camera> _all = new List<Camera>();
        public Camera() { _all.Add(this); }

        public static Camera main
        {
            get
            {
                _all.RemoveAll(c => c == null);
                foreach (Camera c in _all)
                    if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);
        float? _aspect;
        public float aspect
        {
            get { return _aspect ?? Screen.width * rect.width / (Screen.height * rect.height); }
            set { _aspect = value; }
        }

        Vector3 ToCamera(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 p = ToCamera(world);
            float h = orthographic ? orthographicSize : p.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(0.5f + 0.5f * p.x / (h * aspect), 0.5f + 0.5f * p.y / h, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = orthographic ? orthographicSize : v.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 p = new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
            return transform.rotation * p + transform.position;
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 v = WorldToViewportPoint(world);
            return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 v = new Vector3((screen.x / Screen.width - rect.x) / rect.width, (screen.y / Screen.height - rect.y) / rect.height, screen.z);
            return ViewportToWorldPoint(v);
        }
    }
}
