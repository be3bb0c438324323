// Stand-in for the outside joystick package's base class, written from its three callers
// (src/FixedJoystick.cs, src/FloatingJoystick.cs, src/DynamicJoystick.cs). The canvas is the
// screen here: anchored positions are screen pixels.
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public RectTransform background;
    public RectTransform handle;
    Vector2 input = Vector2.zero;

    // The handle's offset from the background's centre, in units of its radius, at most 1.
    public Vector2 Direction => input;

    protected virtual void Start() { }

    public virtual void OnPointerDown(PointerEventData eventData) => OnDrag(eventData);

    public virtual void OnDrag(PointerEventData eventData)
    {
        Vector2 radius = background.sizeDelta / 2;
        input = (eventData.position - background.anchoredPosition) / radius;
        HandleInput(input.magnitude, input.normalized, radius, null);
        handle.anchoredPosition = input * radius;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
        handle.anchoredPosition = Vector2.zero;
    }

    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        input = magnitude > 1 ? normalised : input;
    }

    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition) => screenPosition;
}
