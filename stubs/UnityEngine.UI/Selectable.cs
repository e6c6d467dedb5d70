// Stands in for UnityEngine.UI.Selectable: the base of controls; takes the pointer press, can be made non-interactable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable { get; set; } = true;

        protected bool IsInteractable() => interactable && enabled && gameObject.activeInHierarchy;

        // In Unity these only change the pressed look; they matter here because they make the control take the press.
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }
}
