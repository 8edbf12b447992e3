using UnityEngine;

//! Used to track UI events once.
public class LogAnalyticsOnFirstButtonPush : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Also used as the persisted flag key "UILogSent_" + analyticId.
    /// </summary>
    [SerializeField]
    private string analyticId;

    private bool alreadyLogged;

    #endregion
    #region Methods

    //! Called from a button. Will call to the PlayFab manager to log the event
    public void Log()
    {
        // Stops repeat presses from sending the event again.
        if (alreadyLogged)
        {
            return;
        }
        PlayfabManager.instance.LogEvent(analyticId);
        alreadyLogged = true;
        PlayfabPrefs.SetInt("UILogSent_" + analyticId, 1);
    }

    void Awake()
    {
        // Reads the persisted flag, so each id is logged once across sessions, not once per
        // object.
        alreadyLogged = PlayfabPrefs.GetInt("UILogSent_" + analyticId, 0) > 0;
    }

    public void LogWhenTrue(bool value)
    {
        if (value)
        {
          Log();
        }
    }
    #endregion
}
