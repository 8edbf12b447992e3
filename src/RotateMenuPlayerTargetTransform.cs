/*
 * Starts a RotateMenuPlayer drag on every press and also invokes the linked button's onClick when
 * the release comes within 0.2 s. For example, a press at 3.0 s released at 3.15 s clicks, while
 * one released at 3.25 s is only a drag.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RotateMenuPlayerTargetTransform : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    private RotateMenuPlayer rotator;
    [SerializeField]
    private Button button;

    private float pressTime;

    private const float TIME_TO_REGISTER_AS_BUTTON = 0.2f;

    public void OnPointerDown(PointerEventData eventData)
    {
        rotator.SetState(RotateMenuPlayer.States.Dragging);
        pressTime = Time.time;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (Time.time < pressTime + TIME_TO_REGISTER_AS_BUTTON && button != null)
        {
            button.onClick.Invoke();
        }
        pressTime = 0;
    }
}
