using UnityEngine;

/// <summary>
/// Disable parts of UI while the player is playing their first game.
/// </summary>
public class DisableInTutorial : MonoBehaviour
{
    [SerializeField]
    private bool firstTimeTutorialOnly;

    [SerializeField]
    private bool disableIn5v5TutorialAsWell;

    // Use this for initialization
    void Start()
    {
        // In any tutorial the object is hidden, unless firstTimeTutorialOnly is set and the
        // tutorial has been played before.
        if (GameModeManager.instance.inTutorial)
        {
            if (!firstTimeTutorialOnly || !TutorialManager.HasPlayedTutorial())
                gameObject.SetActive(false);
        }
        else if (disableIn5v5TutorialAsWell && GameModeManager.instance.gameMode == GameModeManager.GameMode.FFA_TUTORIAL)
            gameObject.SetActive(false);
    }
}
