/*
 * Button handler that forwards to the game controller's master-client pregame skip.
 */
using UnityEngine;

public class DebugSkipPregameButton : MonoBehaviour
{
	public void SkipPregame()
	{
        PhotonGameController.instance.MasterClientSkipToPregameNearlyEnded();
    }
}
