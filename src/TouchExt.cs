/*
 * Forwards drag, pointer-down and pointer-up events from the EventSystem to replaceable delegates;
 * Start sets the drag delegate to RotateByDelta.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchExt : MonoBehaviour, IDragHandler, IEventSystemHandler, IPointerDownHandler, IPointerUpHandler
{
    public Action<PointerEventData> DragHandler;
    public Action<PointerEventData> PointerDownHandler;
    public Action<PointerEventData> PointerUpHandler;
    public Transform target;

    private void Start()
    {
        DragHandler = RotateByDelta;
    }

    public void OnDrag(PointerEventData eventData)
    {
        DragHandler?.Invoke(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        PointerDownHandler?.Invoke(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        PointerUpHandler?.Invoke(eventData);
    }

    public void RotateByDelta(PointerEventData data)
    {
        // Turns the target about its local Y axis by one degree per pixel of horizontal drag, so a
        // 10-pixel drag to the right rotates it by -10 degrees.
        target.Rotate(new Vector3(0, -data.delta.x, 0));
    }
}
