/*
 * Forwards Unity EventSystem begin-drag, drag and end-drag callbacks to three assignable actions,
 * passing the PointerEventData through. An event whose action is unset is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class DragEventDelegate : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public UnityAction<PointerEventData> dragBeginAction;
    public UnityAction<PointerEventData> dragAction;
    public UnityAction<PointerEventData> dragEndAction;

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragBeginAction?.Invoke(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        dragAction?.Invoke(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        dragEndAction?.Invoke(eventData);
    }

}
