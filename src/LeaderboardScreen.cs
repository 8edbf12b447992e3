/*
 * Controls the leaderboard screen. It registers itself as the static instance that rows call into
 * and runs a readiness check each time it is enabled. When the board is not ready, it swaps the
 * waiting view for a not-yet-available view. A failed fetch hides the waiting view and raises a
 * configured popup that can retry the fetch or close the screen.
 */
using UnityEngine;

public class LeaderboardScreen : MonoBehaviour
{
    public const int LEADERBOARD_LENGTH = 100;

    [SerializeField] private GameObject waitingHierarchy;
    [SerializeField] private GameObject notYetAvailableHierarchy;
    [SerializeField] private int updateFailedPopupIndex;

    [Header("Leaderboard")]
    [SerializeField] private GameObject entryPrefab;
    [SerializeField] private Transform entryParent;
    [SerializeField] private LeaderboardEntry ownEntry;

    [Header("Details Panel")]
    [SerializeField] private LeaderboardDetailsEntry detailsPanel;

    /// <summary>
    /// Set in Awake, so the most recently awakened screen wins; LeaderboardEntry.OnClick reads it.
    /// </summary>
    public static LeaderboardScreen instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        CheckIfLeaderboardIsReady();
    }

    public void CheckIfLeaderboardIsReady()
    {
        // No leaderboard server here: the board is never ready.
        OnLeaderboardCheckComplete(false);
    }

    private void OnLeaderboardCheckComplete(bool a_leaderboardReady)
    {
        if (a_leaderboardReady)
        {
            CheckPlayfabLeaderboard();
        }
        else
        {
            waitingHierarchy.SetActive(false);
            notYetAvailableHierarchy.SetActive(true);
        }
    }

    public void CheckPlayfabLeaderboard()
    {
    }
    
    private void GetLeaderboardSuccess()
    {
    }

    private void GetLeaderboardFailure()
    {
        waitingHierarchy.SetActive(false);

        // The popup text is chosen by updateFailedPopupIndex. One callback retries through
        // CheckPlayfabLeaderboard, and the other disables the leaderboard panel.
        dalratra.Singleton<GenericPopupTextStats>.Instance.DisplayPopupFromIndex(updateFailedPopupIndex, PopupWindowContainer.PopupIDs.Default, CheckPlayfabLeaderboard, () =>
         { PanelManager.Instance.DisableScreen(PanelID.Leaderboard); });
    }

    public void DisplayDetailsPanel(int a_rankNumber)
    {
    }

    public void CloseDetailsPanel()
    {
        detailsPanel.gameObject.SetActive(false);
    }
}
