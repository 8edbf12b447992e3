/*
 * Drives the forge entry button on the main menu. While enabled, it listens to ForgeManager's main
 * notification event and shows a video badge, a receive badge or neither. On click, it either
 * opens the forge panels or shows a popup about refreshing the time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForgeMainBtnCtrl : MonoBehaviour
{
    public enum ForgeNotificationState
    {
        Null,
        Video,
        Receive
    }

    [SerializeField] private GameObject m_notification_video = default;
    [SerializeField] private GameObject m_notification_receive = default;

    [SerializeField] private PanelNotifier m_panelNotifier;
    private void OnEnable()
    {
        // Subscribing before RefreshCountDown means any notification raised by that refresh
        // already reaches this handler; OnDisable removes the same handler.
        ForgeManager.Instance.MainNotificationDelegate += NotificationDelegate;
        ForgeManager.Instance.RefreshCountDown();
    }

    /// <summary>
    /// Each state leaves at most one badge shown. The activeSelf checks only skip SetActive calls
    /// that would change nothing.
    /// </summary>
    private void NotificationDelegate(ForgeNotificationState _state)
    {
        switch (_state)
        {
            case ForgeNotificationState.Null:
                if (m_notification_video.activeSelf)
                {
                    m_notification_video.SetActive(false);
                }

                if (m_notification_receive.activeSelf)
                {
                    m_notification_receive.SetActive(false);
                }
                break;
            case ForgeNotificationState.Receive:
                if (m_notification_video.activeSelf)
                {
                    m_notification_video.SetActive(false);
                }

                if (!m_notification_receive.activeSelf)
                {
                    m_notification_receive.SetActive(true);
                }
                break;
            case ForgeNotificationState.Video:
                if (!m_notification_video.activeSelf)
                {
                    m_notification_video.SetActive(true);
                }

                if (m_notification_receive.activeSelf)
                {
                    m_notification_receive.SetActive(false);
                }
                break;
        }
    }

    public void OnButtonDownDelegate()
    {
        // Global.IsAlreadyGetTime gates entry. Without it, the player gets a single-option popup
        // instead of the forge panels.
        if (Global.IsAlreadyGetTime)
        {
            m_panelNotifier.TransitionAll();
        }
        else
        {
            PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("NETWORK_TITLE"), null,
                GUIUtils.GetTermTranslation("Forge_RefreshTime"),
                GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOption);
            MenuManager.instance.popupController.PopupOrQueue(popupInfo);
        }
    }

    private void OnDisable()
    {
        ForgeManager.Instance.MainNotificationDelegate -= NotificationDelegate;
    }
}
