using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Shows how many players are still alive; it is recounted on enable and on each kill.
/// </summary>
public class BattleRoyaleRemainingPlayers : MonoBehaviour
{
    public static BattleRoyaleRemainingPlayers instance;

    [SerializeField]
    private Text remainingPlayersNumber;

    //Get the number at the start.
    private void OnEnable()
    {
        OnPlayerKilled();
    }

    void Awake()
    {
        instance = this;
    }

    //when a player is killed, check the number of alive players remaining in battle.
    public void OnPlayerKilled()
    {
        // Leaves the previous number shown when the player list does not exist yet.
        if (Player.instances == null)
            return;

        int count = 0;
        for (int i = 0; i < Player.instances.Count; i++)
        {
            if (!Player.instances[i].isDead)
                count++;
        }
        remainingPlayersNumber.text = count.ToString();
    }
}
