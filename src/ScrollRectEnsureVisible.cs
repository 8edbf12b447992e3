using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls its ScrollRect so that an item of the content sits in the middle of the view, at once or
/// over a duration, and then runs the given callback.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class ScrollRectEnsureVisible : MonoBehaviour
{
    [SerializeField] private float defaultDuration = 0.3f;

    private ScrollRect scrollRect;
    private Coroutine scrolling;

    /// <summary>
    /// A negative duration uses defaultDuration. Positions are read now, so the layout must already
    /// have placed the item.
    /// </summary>
    public void CenterOnItem(Transform a_target, bool a_instant = false, float a_duration = -1f, Action a_onComplete = null)
    {
        scrollRect = GetComponent<ScrollRect>();
        if (scrolling != null)
        {
            StopCoroutine(scrolling);
            scrolling = null;
        }
        Vector2 target = GetCenteredPosition(a_target);
        if (a_instant)
        {
            scrollRect.normalizedPosition = target;
            a_onComplete?.Invoke();
            return;
        }
        scrolling = StartCoroutine(ScrollTo(target, a_duration < 0f ? defaultDuration : a_duration, a_onComplete));
    }

    /// <summary>
    /// The normalized position (0 left/bottom, 1 right/top) that puts the item's centre at the centre
    /// of the view, clamped to the content. An axis that does not scroll keeps its value.
    /// </summary>
    Vector2 GetCenteredPosition(Transform a_target)
    {
        RectTransform content = scrollRect.content;
        Vector2 view = GetComponent<RectTransform>().sizeDelta;
        Vector3 item = content.InverseTransformPoint(a_target.position);
        Vector2 position = scrollRect.normalizedPosition;
        // The content's pivot is its centre, so the item's distance from the left or bottom edge is
        // its local position plus half the content size.
        if (scrollRect.horizontal && content.sizeDelta.x > view.x)
        {
            position.x = Mathf.Clamp01((item.x + content.sizeDelta.x * 0.5f - view.x * 0.5f) / (content.sizeDelta.x - view.x));
        }
        if (scrollRect.vertical && content.sizeDelta.y > view.y)
        {
            position.y = Mathf.Clamp01((item.y + content.sizeDelta.y * 0.5f - view.y * 0.5f) / (content.sizeDelta.y - view.y));
        }
        return position;
    }

    IEnumerator ScrollTo(Vector2 a_target, float a_duration, Action a_onComplete)
    {
        Vector2 start = scrollRect.normalizedPosition;
        float startTime = Time.time;
        while (Time.time < startTime + a_duration)
        {
            scrollRect.normalizedPosition = Vector2.Lerp(start, a_target, Mathf.SmoothStep(0f, 1f, (Time.time - startTime) / a_duration));
            yield return null;
        }
        scrollRect.normalizedPosition = a_target;
        scrolling = null;
        a_onComplete?.Invoke();
    }
}
