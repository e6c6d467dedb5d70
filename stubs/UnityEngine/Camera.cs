// Stands in for UnityEngine.Camera (orthographic 2D camera), Canvas, RenderMode and RectTransformUtility.
// Geometry: canvases are Screen Space - Overlay, so a RectTransform's position is in screen pixels.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first enabled Camera on an active object tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject root in UnityStandIn.Engine.SceneRoots())
                {
                    if (!root.activeInHierarchy) continue;
                    foreach (Camera cam in root.GetComponentsInChildren<Camera>())
                        if (cam.enabled && cam.gameObject.CompareTag("MainCamera")) return cam;
                }
                return null;
            }
        }

        // Orthographic projection: the view's height is 2*orthographicSize world units over Screen.height pixels,
        // centred on the camera's position and turned with its rotation; z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            return new Vector3(local.x * pixelsPerUnit + Screen.width / 2f, local.y * pixelsPerUnit + Screen.height / 2f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            var local = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public int sortingOrder { get; set; }
    }

    /// <summary>Screen-point tests for UI rectangles. The camera argument is ignored: every canvas is an overlay,
    /// where a screen point and a world position of the UI are the same numbers.</summary>
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => new Vector2(worldPoint.x, worldPoint.y);

        /// <summary>Where the screen point, looking into the screen, meets the rectangle's plane.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            Vector3 normal = rect.rotation * Vector3.forward;
            Vector3 origin = new Vector3(screenPoint.x, screenPoint.y, 0);
            float facing = normal.z;                    // Dot(normal, ray direction forward)
            worldPoint = Vector2.zero;
            if (Mathf.Abs(facing) < 1e-6f) return false;
            float distance = Vector3.Dot(rect.position - origin, normal) / facing;
            worldPoint = origin + Vector3.forward * distance;
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local) && rect.rect.Contains(local);
    }
}
