using UnityEngine;

/// <summary>
/// Main-menu button of the limited-time activity: shown only while an activity runs, with a marker
/// while a finished task waits to be claimed.
/// </summary>
public class ActivityTaskButton : MonoBehaviour
{
    public static ActivityTaskButton Instance;

    [SerializeField] private GameObject notifi;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Called after the activities are registered, again when the network time arrives.
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(ActivityTaskManager.OnprogressingActivityTaskData().onProgressing);
        ActivityTaskManager.ActivityTaskData unclaimed = ActivityTaskManager.CompleteIfNotCLAIMEDActivityTaskData();
        notifi.SetActive(unclaimed.onProgressing && ActivityTaskManager.GetActivityTaskState(unclaimed.activityTaskDesciption.type) == AchievementManager.AchievementState.COMPLETE);
    }

    public void HideNotifi()
    {
        notifi.SetActive(false);
    }
}
