/*
 * While disableOnDrag is set, pressing or starting a drag on this UI element turns off
 * ScreenScroller's gesture handling, and releasing or ending the drag turns it back on. Each
 * handler does nothing when no ScreenScroller instance exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScreenScrollerNotifier : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// When false, all four handlers leave scrollEnabled untouched.
    /// </summary>
    [SerializeField] bool disableOnDrag;

    public void OnBeginDrag(PointerEventData data)
    {
        if (disableOnDrag && ScreenScroller.Instance)
        {
            ScreenScroller.Instance.scrollEnabled = false;
        }
    }

    public void OnEndDrag(PointerEventData data)
    {
        if (disableOnDrag && ScreenScroller.Instance)
        {
            ScreenScroller.Instance.scrollEnabled = true;
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (disableOnDrag && ScreenScroller.Instance)
        {
            ScreenScroller.Instance.scrollEnabled = false;
        }
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (disableOnDrag && ScreenScroller.Instance)
        {
            ScreenScroller.Instance.scrollEnabled = true;
        }
    }
}
