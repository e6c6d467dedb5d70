// Stand-in for Cinemachine 2.x (CinemachineBrain, CinemachineVirtualCamera, LensSettings, CinemachineConfiner).
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float FieldOfView;
        public float OrthographicSize;
        public float NearClipPlane;
        public float FarClipPlane;
        public float Dutch;

        public static LensSettings Default => new LensSettings
            { FieldOfView = 40f, OrthographicSize = 10f, NearClipPlane = 0.1f, FarClipPlane = 5000f };
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public int m_Priority = 10;
        public int Priority { get => m_Priority; set => m_Priority = value; }

        // enabled virtual cameras on active objects, in the order they were enabled
        internal static readonly List<CinemachineVirtualCameraBase> Enabled = new List<CinemachineVirtualCameraBase>();
        protected virtual void OnEnable() { Enabled.Remove(this); Enabled.Add(this); }
        protected virtual void OnDisable() => Enabled.Remove(this);

        /// <summary>Moves the virtual camera for this frame (follow, then extensions).</summary>
        internal abstract void UpdateCameraState();
        internal abstract float OrthographicSize { get; }
    }

    /// <summary>A camera position and lens; with Follow set it keeps the target at its centre (x, y).</summary>
    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        public LensSettings m_Lens = LensSettings.Default;
        public Transform m_Follow;
        public Transform m_LookAt;
        public Transform Follow { get => m_Follow; set => m_Follow = value; }
        public Transform LookAt { get => m_LookAt; set => m_LookAt = value; }

        internal override float OrthographicSize => m_Lens.OrthographicSize;

        internal override void UpdateCameraState()
        {
            if (m_Follow != null)
            {
                Vector3 f = m_Follow.position;
                transform.position = new Vector3(f.x, f.y, transform.position.z);
            }
            var confiner = GetComponent<CinemachineConfiner>();
            if (confiner != null && confiner.enabled) confiner.Confine(this);
        }
    }

    /// <summary>Keeps the virtual camera's view inside a 2D shape's bounds.</summary>
    public class CinemachineConfiner : MonoBehaviour
    {
        public Collider2D m_BoundingShape2D;
        public bool m_ConfineScreenEdges = true;

        internal void Confine(CinemachineVirtualCameraBase vcam)
        {
            if (m_BoundingShape2D == null) return;
            // the shape's world box (rotation ignored)
            m_BoundingShape2D.LocalShape(out Vector2 center, out Vector2 half, out float _);
            Vector3 scale = m_BoundingShape2D.transform.lossyScale, at = m_BoundingShape2D.transform.position;
            float cx = at.x + center.x * scale.x, cy = at.y + center.y * scale.y;
            float hx = System.Math.Abs(half.x * scale.x), hy = System.Math.Abs(half.y * scale.y);
            if (hx <= 0f && hy <= 0f) return;   // a shape without extent does not confine
            float halfH = m_ConfineScreenEdges ? vcam.OrthographicSize : 0f;
            float halfW = halfH * Screen.width / Screen.height;
            Vector3 p = vcam.transform.position;
            p.x = Clamp(p.x, cx - hx + halfW, cx + hx - halfW, cx);
            p.y = Clamp(p.y, cy - hy + halfH, cy + hy - halfH, cy);
            vcam.transform.position = p;
        }

        static float Clamp(float v, float lo, float hi, float mid) => lo > hi ? mid : Mathf.Clamp(v, lo, hi);
    }

    /// <summary>On the camera: each LateUpdate it takes the position, rotation and orthographic size
    /// of the live virtual camera (highest priority; the latest enabled wins a tie).</summary>
    public class CinemachineBrain : MonoBehaviour
    {
        void LateUpdate()
        {
            CinemachineVirtualCameraBase live = null;
            foreach (var v in CinemachineVirtualCameraBase.Enabled.ToArray())
            {
                if (v == null) { CinemachineVirtualCameraBase.Enabled.Remove(v); continue; }
                if (!v.enabled || !v.gameObject.activeInHierarchy) continue;
                if (live == null || v.Priority >= live.Priority) live = v;
            }
            if (live == null) return;
            live.UpdateCameraState();
            transform.position = live.transform.position;
            transform.rotation = live.transform.rotation;
            var cam = GetComponent<Camera>();
            if (cam != null) cam.orthographicSize = live.OrthographicSize;
        }
    }
}
