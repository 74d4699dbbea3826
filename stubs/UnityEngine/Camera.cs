// Stand-in for Unity's UnityEngine.Camera: a pinhole looking down the transform's forward.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.objects)
                    if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.components)
                            if (c is Camera cam && cam.enabled && !cam.destroyed) return cam;
                return null;
            }
        }

        /// <summary>
        /// Read-only here and always the screen's width over its height. In Unity it follows the
        /// camera's viewport rect and can also be set.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        float HalfHeight => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        /// <summary>Camera-space point at depth 1 (perspective) for a viewport point.</summary>
        Vector3 ViewToCamera(Vector3 v) =>
            new Vector3((v.x * 2 - 1) * HalfHeight * aspect, (v.y * 2 - 1) * HalfHeight, 1);

        /// <summary>
        /// Only perspective projection is modelled here; Unity also handles orthographic cameras.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 c = ViewToCamera(v);
            Transform t = transform;
            Vector3 dir = t.rotation * c;
            return new Ray(t.position + dir * nearClipPlane, dir);
        }

        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(ScreenToViewportPoint(p));

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float h = HalfHeight;
            float z = l.z != 0 ? l.z : 1e-6f;
            return new Vector3((l.x / (z * h * aspect) + 1) / 2, (l.y / (z * h) + 1) / 2, l.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world) => ViewportToScreenPoint(WorldToViewportPoint(world));

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
    }
}
