using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the search screen layout for the chosen game mode. The static CancelSearching reaches the
/// instance that started last.
/// </summary>
public class SearchForGameScreen : MonoBehaviour
{
    [SerializeField]
    GameObject hierarchyFFA;
    [SerializeField]
    GameObject hierarchyBR;
    [SerializeField]
    GameObject hierarchy5v5;
    [SerializeField]
    GameObject hierarchyCancelButton;


    private static SearchForGameScreen m_Instance;

    void Start()
    {
        // Set in Start, so CancelSearching needs this screen to have started at least once.
        m_Instance = this;
    }

    /// <summary>
    /// Setting GameMode automatically configures Search-Loading Screen
    /// </summary>
    public void SetGameMode(GameModeManager.GameMode a_gameMode)
    {
        if (hierarchyFFA != null)
        {
            // The tutorial and INFINITI modes reuse the free-for-all layout.
            hierarchyFFA.SetActive(a_gameMode == GameModeManager.GameMode.FREE_FOR_ALL || a_gameMode == GameModeManager.GameMode.FFA_TUTORIAL || a_gameMode == GameModeManager.GameMode.INFINITI);
        }
        if (hierarchyBR != null)
        {
            hierarchyBR.SetActive(a_gameMode == GameModeManager.GameMode.BATTLE_ROYALE);
        }
        if (hierarchy5v5 != null)
        {
            hierarchy5v5.SetActive(a_gameMode == GameModeManager.GameMode.TEAM_5V5);
        }
    }

    public void DisableCancelButton()
    {
        hierarchyCancelButton.SetActive(false);
    }

    /// <summary>
    ///  Triggers the cancel button on search screen (ie if user has to wait x seconds before spamming back button)
    /// </summary>
    public void Cancel()
    {
        // Goes through onClick, so cancelling runs exactly the listeners wired to the cancel
        // button.
        hierarchyCancelButton.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    ///  Cancels the search screen without opening another screen
    /// </summary>
    public static void CancelSearching()
    {
        m_Instance.Cancel();
    }
}
