using UnityEngine;

/// <summary>
/// Reads the first touch for the menu scroller: a held touch drags the panels by its horizontal
/// travel, and a release within the scroller's swipe time turns into a swipe.
/// </summary>
public class TouchGestures : MonoBehaviour
{
    public enum GestureTypes
    {
        None,
        SwipeLeft,
        SwipeRight,
        Dragging
    }

    [SerializeField] float minSwipeFraction = 0.05f;

    public float touchDownTime;
    public float touchUpTime;

    bool touching;
    float startX;
    float lastX;

    public GestureTypes UpdateGestures()
    {
        if (Input.touchCount > 0)
        {
            float x = Input.GetTouch(0).position.x;
            if (!touching)
            {
                touching = true;
                touchDownTime = Time.time;
                startX = x;
            }
            lastX = x;
            // The offset is in panel widths: a drag across the whole screen moves one panel.
            ScreenScroller.Instance.offset = (lastX - startX) / Screen.width;
            return GestureTypes.Dragging;
        }

        if (touching)
        {
            touching = false;
            touchUpTime = Time.time;
            float travel = (lastX - startX) / Screen.width;
            if (touchUpTime - touchDownTime <= ScreenScroller.Instance.screenMaxSwipeDuration && Mathf.Abs(travel) >= minSwipeFraction)
            {
                return travel < 0 ? GestureTypes.SwipeLeft : GestureTypes.SwipeRight;
            }
        }
        return GestureTypes.None;
    }
}
