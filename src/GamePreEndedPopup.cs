/*
 * Shows a short result banner when a match ends, then after a configured delay hands over to the
 * end-of-round screen or, in the tutorial, to the next tutorial step. OnGameEnded picks one banner
 * by mode and outcome, freezes every player's animator and sends each controller's score through
 * its RPC. DelayedShowEORScreen then clears the banners and moves on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GamePreEndedPopup : MonoBehaviour
{
	public static GamePreEndedPopup instance;

	public GameObject ffaHierarchy;
	public GameObject teamWinHierarchy;
	public GameObject teamLoseHierarchy;
	public GameObject teamDrawHierarchy;
	public GameObject battleRoyaleWinHierarchy;
	public GameObject battleRoyaleLossHierarchy;


	private void Awake()
	{
		// A later instance simply replaces this one; all banners start hidden, and the battle
		// royale ones may be unassigned, so they are null-checked.
		instance = this;
		ffaHierarchy.SetActive(false);
		teamWinHierarchy.SetActive(false);
		teamLoseHierarchy.SetActive(false);
		teamDrawHierarchy.SetActive(false);
        if (battleRoyaleWinHierarchy)
        {
            battleRoyaleWinHierarchy.SetActive(false);
        }
        if (battleRoyaleLossHierarchy)
        {
            battleRoyaleLossHierarchy.SetActive(false);
        }
    }



	public void OnGameEnded()
	{
		if (GameModeManager.instance.inBattleRoyale)
		{
			// Placement 1, or any lower value, counts as a battle royale win.
			if (PlayerController.localInstance.battleRoyalePlacement <= 1)
			{
				if (battleRoyaleWinHierarchy)
				{
					battleRoyaleWinHierarchy.SetActive(true);
				}
			}
			else
			{
				if (battleRoyaleLossHierarchy)
				{
					battleRoyaleLossHierarchy.SetActive(true);
				}
			}
		}
		else if (GameModeManager.instance.teamsEnabled)
		{
			// Equal team scores are tested first and give a draw; otherwise the higher own score
			// wins.
			if (HUDScoreboard.instance.ownTeamsScore == HUDScoreboard.instance.otherTeamsScore)
			{
				teamDrawHierarchy.SetActive(true);
			} else if (HUDScoreboard.instance.ownTeamsScore > HUDScoreboard.instance.otherTeamsScore)
			{
				teamWinHierarchy.SetActive(true);
			}
			else
			{
				teamLoseHierarchy.SetActive(true);
			}
		}
		else
		{
			ffaHierarchy.SetActive(true);
		}
		StartCoroutine(DelayedShowEORScreen());

        for (int i = 0; i < Player.instances.Count; ++i)
        {
            if (Player.instances[i] && Player.instances[i].artContainer)
            {
                // Speed 0 freezes each player's animation while the banner shows.
                Player.instances[i].artContainer.artObject.playerAnimator.speed = 0;
            }
        }

        for (int i = 0; i < Controller.instances.Count; ++i)
		{
			if (Controller.instances[i])
			{
				// Each controller is sent its own current score.
				Controller.instances[i].RpcGameEndedSetScore(Controller.instances[i].score);
			}
		}
	}



    IEnumerator DelayedShowEORScreen()
    {
        // The delay is read in seconds from DefaultVariables.
        yield return new WaitForSeconds(DefaultVariables.Instance.GetFloat("DelayBeforeShowingEORScreen"));

		// Only the FFA and team banners are hidden before moving on.
		teamDrawHierarchy.SetActive(false);
		teamWinHierarchy.SetActive(false);
		teamLoseHierarchy.SetActive(false);
		ffaHierarchy.SetActive(false);

		if (!GameModeManager.instance.inTutorial)
		{
			HUDManager.instance.ShowGameEndedScreen();
		}
		else
		{
			TutorialManager.instance.AdvanceStep();
		}
    }
}
