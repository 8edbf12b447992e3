using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A HUD button that can also aim: dragging out of a held button drives the aim stick, which is
/// then controlled from here instead of by its own touches. The button stays in
/// buttonTouchedDown through its release handlers and is cleared after that frame.
/// </summary>
public abstract class VirtualStickRelay : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IPointerExitHandler
{
    public enum VirtualStickStates
    {
        Idle,
        TouchedDown,
        Dragging
    }

    public static VirtualStickRelay buttonTouchedDown;

    protected VirtualStickStates virtualStickState = VirtualStickStates.Idle;
    protected VirtualStick virtualStick;
    protected bool stickVisibleWhenTouchDown;

    bool released;
    bool stickTaken;

    protected abstract bool HoldToAimEnabled();

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        buttonTouchedDown = this;
        released = false;
        virtualStickState = VirtualStickStates.TouchedDown;
        virtualStick = VirtualStick.abilityOrPickupAimInstance;

        if (virtualStick && HoldToAimEnabled() && stickVisibleWhenTouchDown)
        {
            TakeStick();
        }
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (buttonTouchedDown != this || virtualStickState == VirtualStickStates.Idle || !virtualStick || !HoldToAimEnabled())
        {
            return;
        }

        if (virtualStickState != VirtualStickStates.Dragging)
        {
            virtualStickState = VirtualStickStates.Dragging;
            if (!stickTaken)
            {
                TakeStick();
            }
        }
        virtualStick.DragCallback(eventData);
    }

    /// <summary>
    /// Accepts null, as VirtualStick.ResetAllAttackSticks releases without a pointer.
    /// </summary>
    public virtual void OnPointerUp(PointerEventData eventData)
    {
        EndPress();
    }

    /// <summary>
    /// Without hold-to-aim, leaving the button ends the press.
    /// </summary>
    public virtual void OnPointerExit(PointerEventData eventData)
    {
        if (buttonTouchedDown == this && virtualStickState != VirtualStickStates.Idle && !HoldToAimEnabled())
        {
            EndPress();
        }
    }

    void TakeStick()
    {
        stickTaken = true;
        virtualStick.controlledByOtherScript = true;
        virtualStick.RecenterOnNewPosition(transform.position);
        virtualStick.SetVisible(true);
    }

    void EndPress()
    {
        if (stickTaken && virtualStick)
        {
            virtualStick.PointerUpCallback(null);
            virtualStick.SetVisible(false);
            virtualStick.controlledByOtherScript = false;
        }
        stickTaken = false;
        virtualStickState = VirtualStickStates.Idle;
        released = true;
    }

    protected void LateUpdate()
    {
        if (released && buttonTouchedDown == this)
        {
            buttonTouchedDown = null;
        }
        released = false;
    }
}
