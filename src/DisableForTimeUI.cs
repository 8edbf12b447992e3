/*
 * Makes the CanvasGroup non-interactable for a given time, and Update restores it once fixedTime
 * passes the deadline.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class DisableForTimeUI : MonoBehaviour
{
    CanvasGroup group;
    float timeToSetInteractable = -1;

    void Awake()
    {
        group = GetComponent<CanvasGroup>();
    }

    public void DisableForTime(float a_time)
    {
        group.interactable = false;

        timeToSetInteractable = Time.fixedTime + a_time;
    }

    void Update()
    {
        if (Time.fixedTime > timeToSetInteractable)
        {
            // Setting infinity stops Update from re-enabling the group every frame. For example,
            // DisableForTime(2) at fixedTime 10 re-enables once fixedTime exceeds 12.
            timeToSetInteractable = float.PositiveInfinity;
            group.interactable = true;
        }
    }
}
