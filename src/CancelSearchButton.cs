/*
 * Stops network discovery, highlights the main menu button and logs a quit-while-waiting analytics
 * event.
 */
using UnityEngine;

public class CancelSearchButton : MonoBehaviour
{
    public void CancelSearch()
    {
        Menu.instance.StopNetworkDiscovery();
        UIMainNav.Instance.SetButtonHighlighted(PanelID.MainMenu);
        PlayfabManager.instance.LogEvent(StaticStrings.AnalyticEvents.quitFromWaitingForPlayers);
    }
}
