/*
 * Gives UI events a fixed component to call. Each action is forwarded to the HUD singleton, and
 * analytics events are sent through the SDK manager before respawning or when exiting.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class HUDManagerWrapper : MonoBehaviour
{
    public void PauseGame(bool a_paused)
    {
        HUDManager.instance.PauseGame(a_paused);
    }

    public void Respawn()
    {
        // Revive analytics are sent only in free-for-all. One event counts every revive. Games
        // with a PlayGameTime of 10 or less also get an event per round; for example, 3 sends
        // "Battle.ReviveCount.Round_3".
        if (GameModeManager.instance.inFreeForAll)
        {
            Yodo1SdkManager.Instance.SwrveAnalyticsData("Battle.ReviveCount.AllCount");

            if (SaveGameManager.PlayGameTime <= 10)
            {
                Yodo1SdkManager.Instance.SwrveAnalyticsData(string.Format("{0}{1}", "Battle.ReviveCount.Round_", SaveGameManager.PlayGameTime));
            }
        }
        HUDManager.instance.Respawn();
    }

    public void QuitToMenu()
    {
        // The HUD's quit runs first, so its completion or early-exit bookkeeping happens before
        // the network controller leaves the game.
        HUDManager.instance.QuitToMenu();
        PhotonGameController.instance.QuitToMenu();
        PlayerProfile.AddStat(PlayerProfileStats.ExitToMenu);
    }

    public void ClickExitButtonAnalytics()
    {
        var gameMode = GameModeManager.instance.gameMode;
        // Only these three modes send exit analytics, and 5v5 sends just the battle event. Any
        // other mode sends nothing.
        switch (gameMode)
        {
            case GameModeManager.GameMode.FREE_FOR_ALL:
                {
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("battle", new string[] { "battle_node", "battle_incomplete", "battle_mode", "ladder_tournamen" });

                    Yodo1SdkManager.Instance.SwrveAnalyticsData("Battle.ClickExitButton");
                }
                break;
            case GameModeManager.GameMode.TEAM_5V5:
                {
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("battle", new string[] { "battle_node", "battle_incomplete", "battle_mode", "team_5v5" });
                }
                break;
            case GameModeManager.GameMode.INFINITI:
                {
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("battle", new string[] { "battle_node", "battle_incomplete", "battle_mode", "infiniti" });

                    Yodo1SdkManager.Instance.SwrveAnalyticsData("Battle.ClickInfinitiExitButton");
                }
                break;
        }
    }
}
