// Stands in for UnityEngine.UI.Graphic and MaskableGraphic: a coloured UI element drawn in its RectTransform.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;   // whether pointer hits land on it (Pointer.HitTest)
        public RectTransform rectTransform => transform as RectTransform;
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }
}
