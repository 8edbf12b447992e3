/*
 * Turns a horizontal touch swipe into stepping ChestRewardScreen to the next or previous chest
 * type. Update runs a small state machine: None waits for a touch in the allowed area, and
 * Dragging sums finger movement into targetX. Releasing enters StoppedDragging, whose entry
 * applies the swipe. The static BlockDragging pauses every instance at once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class RotateChest : MonoBehaviour
{
    [SerializeField]
    private Rect screenRelativeTouchArea = new Rect(0, 0, 1, 1);
    [SerializeField]
    private float TimeBeforeReturning = 5f;
    [SerializeField]
    private float ScrollDistance = 10f;
    [SerializeField]
    private bool hasSpecificTouchArea = false;

    /// <summary>
    /// Sum of negated horizontal touch deltas for the current drag, so a leftward swipe makes it
    /// positive; reset to 0 on entering None.
    /// </summary>
    protected float targetX;
    private States state;
    private float timeToStartReturning;

    public static bool BlockDragging;

    public enum States
    {
        None,
        Dragging,
        StoppedDragging,
    }

    private void OnEnable()
    {
        SetState(States.None);
    }

    void Update()
    {
        if (BlockDragging) return;

        switch (state)
        {
            case States.None:
                {
                    CheckForTouchDown();
                    break;
                }
            case States.Dragging:
                {
                    if (Input.touchCount > 0)
                    {
                        Touch touch = Input.GetTouch(0);
                        float deltaX = touch.deltaPosition.x;
                        float deltaAngle = deltaX;
                        // A finger moving 15 px to the right lowers targetX by 15.
                        targetX -= deltaAngle;
                    }
                    else
                    {
                        // Entering StoppedDragging calls ScrollChestType, which itself sets None,
                        // so the next frame normally starts in None again.
                        SetState(States.StoppedDragging);
                    }

                    break;
                }
            case States.StoppedDragging:
                if (Time.fixedTime > timeToStartReturning)
                {
                    SetState(States.None);
                }
                else
                {
                    CheckForTouchDown();
                }
                break;
            default:
                {
                    throw new UnityException("Unhandled RotateMenu state " + state);
                }
        }
    }

    protected virtual void ScrollChestType()
    {
        // With ScrollDistance 10, a targetX of 12 goes to the next type, -12 to the previous one,
        // and anything within ±10 does nothing.
        if (targetX > ScrollDistance)
        {
            ChestRewardScreen.instance.NextChestType();
        }

        else if (targetX < -ScrollDistance)
        {
            ChestRewardScreen.instance.PreviousChestType();
        }
        SetState(States.None);
    }

    private void CheckForTouchDown()
    {
        if (Input.touchCount > 0)
        {
            if (IsPositionInTouchArea(Input.touches[0].position))
            {
                SetState(States.Dragging);
            }
        }
    }

    /// <summary>
    /// Entry actions: None clears the drag sum, and StoppedDragging schedules the return time from
    /// Time.fixedTime and then applies the swipe.
    /// </summary>
    public void SetState(States _newState)
    {
        state = _newState;

        switch (state)
        {
            case States.None:
                {
                    targetX = 0;
                    break;
                }
            case States.StoppedDragging:
                {
                    timeToStartReturning = Time.fixedTime + TimeBeforeReturning;
                    ScrollChestType();
                    break;
                }
        }
    }

    private bool IsPositionInTouchArea(Vector2 a_screenPos)
    {
        // Without this flag, any touch starts a drag.
        if(!hasSpecificTouchArea)
        {
            return true;
        }

        // Normalises the touch to 0–1 and flips y so 0 is the screen top. On 1080×1920, a touch at
        // (540, 1440) gives (0.5, 0.25). The strict comparisons exclude the area's edges.
        float x = a_screenPos.x / Screen.width;
        float y = 1f - (a_screenPos.y / Screen.height);

        bool isInArea = x > screenRelativeTouchArea.x &&
            x < screenRelativeTouchArea.x + screenRelativeTouchArea.width &&
            y > screenRelativeTouchArea.y &&
            y < screenRelativeTouchArea.y + screenRelativeTouchArea.height;

        return isInArea;
    }
}
