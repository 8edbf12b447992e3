/*
 * Keeps static state for which player holds the flag and when it was collected. Each instance
 * attached to a holder also adds score at fixed intervals. A remote claim wins only if no one
 * holds the flag or the claim's collection time is earlier. A local collection always takes the
 * flag and posts a team-feed message. Init has to run before Update, because Update adds score
 * through parentPlayer.
 */
using UnityEngine;

public class Flag : MonoBehaviour
{
    #region Variables & Const
    public static Player playerHoldingFlag { get; private set; }
    public static double lastCollectedTime { get; private set; }

    [SerializeField]
    private GameObject pulsePFX;
    internal Controller parentPlayer;

    private float scorePeriod = 0f;
    private byte scoreAmount = 0;
    private float nextTimeToAddScore = 0;
    private float initialGraceTime = 0f;
    private float punishPeriod = 0f;
    private float nextTimeToPunishPlayer = 0;
    #endregion Variables

    #region Remote
    public static bool OnCollectedRemote(Player a_player, double a_collectedTime)
    {
        // Check if this should be allowed or ignored based on times
        // (this can cause the flag to collect on two different clients)
        if (playerHoldingFlag == null || a_collectedTime < lastCollectedTime)
        {
            if (playerHoldingFlag != null)
            {
                // If the 'wrong' player thinks they're holding the flag then tell them to stop
                playerHoldingFlag.FlagDeactivateIfHolding();
            }
            playerHoldingFlag = a_player;
            lastCollectedTime = a_collectedTime;
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    #region Local
    public static void OnCollectedLocal(Player a_player, double a_collectedTime)
    {
        // A local collection overwrites the holder without comparing times.
        playerHoldingFlag = a_player;
        lastCollectedTime = a_collectedTime;


        if (HUDManager.instance.teamFeed != null)
        {

            // The message depends on whether the holder is on the same team as the local player.
            if (playerHoldingFlag.controller.team == PlayerController.localInstance.team)
            {        
                HUDManager.instance.teamFeed.ShowOwnTeamHasFlag();
            }
            else
            {
                HUDManager.instance.teamFeed.ShowOtherTeamHasFlag();
            }

        }
    }


    public static void LateJoinerSetFlagBearer(Player a_player)
    {
        // Only the holder is set; lastCollectedTime keeps its previous value.
        playerHoldingFlag = a_player;
    }

    #endregion Variables

    #region Removal
    public static void OnDropped()
    {
        // The holder is cleared but lastCollectedTime is kept.
        playerHoldingFlag = null;
    }
    #endregion Removal

    public void Init(Controller _parentPlayer)
    {
        parentPlayer = _parentPlayer;

        scorePeriod = dalratra.Singleton<DefaultVariables>.Instance.GetFloat("FlagScorePeriod");
        scoreAmount = (byte)dalratra.Singleton<DefaultVariables>.Instance.GetInt("FlagScoreAmount");
        initialGraceTime = dalratra.Singleton<DefaultVariables>.Instance.GetFloat("FlagInitialGraceTime");
    }

    private void OnEnable()
    {
        if (parentPlayer != null)
        {
            if (!parentPlayer.isBot)
            {
                // A zero time makes the next Update award score at once; after that, awards follow
                // every scorePeriod.
                nextTimeToAddScore = 0f;
                nextTimeToPunishPlayer = Time.time + initialGraceTime;
            }
        }
    }

    private void Update()
    {
        if (Time.time > nextTimeToAddScore)
        {
        	// The next award is scheduled before this one is given, so the period is measured from
        	// when this award was checked.
        	nextTimeToAddScore = Time.time + scorePeriod;
            if (pulsePFX != null)
            {
                // Turning the effect off and then on again restarts it on every award.
                pulsePFX.SetActive(false);
                pulsePFX.SetActive(true);
            }
            // Only add score if it's not the endgame
            if (PhotonGameController.instance.isGameEnded == false)
            {
                parentPlayer.AddScore(scoreAmount);
            }
        }
    }
}
