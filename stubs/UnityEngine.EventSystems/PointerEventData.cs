// Stands in for UnityEngine.EventSystems.PointerEventData: the state of one pointer press, filled by UnityStandIn.Pointer.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        internal PointerEventData() { }

        public Vector2 position { get; set; }          // screen pixels
        public Vector2 pressPosition { get; set; }     // where the press began
        public Vector2 delta { get; set; }             // movement since the last frame
        public GameObject pointerPress { get; set; }   // object that got the press (receives up / click)
        public GameObject pointerDrag { get; set; }    // object that handles the drag
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
        // Every canvas is Screen Space - Overlay, which raycasts without a camera.
        public Camera pressEventCamera => null;
    }
}
