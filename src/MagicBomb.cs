/*
 * Keeps static state for which player holds the magic bomb and when it was collected.
 * OnCollectedLocal sets both without comparing times, and PlayerHoldingDead clears only the
 * holder. Each instance stores its controller and a fixed level value in Init.
 */
using UnityEngine;

public class MagicBomb : MonoBehaviour
{
    #region Variables & Const
    [SerializeField]
    private GameObject pulsePFX;
    internal Controller parentPlayer;

    public static Player playerHoldingMagicBomb { get; private set; }
    public static double lastCollectedTime { get; private set; }

    private int upLevel = 0;
    #endregion Variables

    #region Local
    public static void OnCollectedLocal(Player a_player, double a_collectedTime)
    {
        playerHoldingMagicBomb = a_player;
        lastCollectedTime = a_collectedTime;
    }
    #endregion Variables

    #region Removal
    public static void PlayerHoldingDead()
    {
        playerHoldingMagicBomb = null;
    }
    #endregion Removal

    public void Init(Controller _parentPlayer)
    {
        parentPlayer = _parentPlayer;

        upLevel = 10;
    }

    private void OnEnable()
    {
        if (parentPlayer != null)
        {
            if (!parentPlayer.isBot)
            {
            }
        }
    }
}
