/*
 * Fills one end-of-round scoreboard row from a player record and forwards clicks to the popup's
 * enemy selection. Text, colours, row height and badge visibility depend on whether the row is the
 * local player, the leader or the best player.
 */
using UnityEngine;
using UnityEngine.UI;

public class EORScoreboardEntry : MonoBehaviour
{
    [SerializeField] private Text placement = null;
    [SerializeField] private Text name = null;
    [SerializeField] private Text score = null;

    [SerializeField] private GameObject ownPlayerHierarchy = null;
    [SerializeField] private GameObject redTeamHierarchy = null;
    [SerializeField] private GameObject playerbestHierarchy = null;
    [SerializeField] private LayoutElement layoutElement = null;
    [SerializeField] private float leaderPreferredHeight = 0;
    [SerializeField] private float otherPreferredHeight = 0;
    [SerializeField] private Image selectedImage = null;
    [SerializeField] private Color leaderColour = new Color();
    [SerializeField] private Color otherColour = new Color();
    [SerializeField] private Color myTextColour = new Color();
    [SerializeField] private Color notMeTextColour = new Color();
    [SerializeField] private Color mybestPlayerTextColour = new Color();
    [SerializeField] private Color notMebestPlayerTextColour = new Color();
    [SerializeField] private Text TextbestPlayerText = null;
    [SerializeField] private Image ImgbestPlayerText = null;

    GameEndedPopup.EORPlayerData player;

    public void Populate(GameEndedPopup.EORPlayerData a_player)
    {
        player = a_player;

        // Placing is zero-based, so placing 0 is shown as 1.
        placement.text = (player.placing + 1).ToString();
        
        if (player.isMine)
        {
            // The local player's name comes from the account info rather than from the record.
            name.text = SaveGameAccountInfo.Instance.DisplayName;
        }
        else
        {
            name.text = player.name;

        }

        if(GameModeManager.instance.inBattleRoyale)
        {
            // Battle royale rows show no score.
            score.text = "";
        }
        else
        {
            score.text = player.score.ToString();

        }


        // Own-player rows and other rows differ in the highlight and in the colours for name,
        // score and best-player badge.
        if (player.isMine)
        {
            ownPlayerHierarchy.SetActive(true);
            name.color = myTextColour;
            score.color = myTextColour;
            TextbestPlayerText.color = mybestPlayerTextColour;
            ImgbestPlayerText.color = mybestPlayerTextColour;
        }
        else
        {
            ownPlayerHierarchy.SetActive(false);
            name.color = notMeTextColour;
            score.color = notMeTextColour;
            TextbestPlayerText.color = notMebestPlayerTextColour;
            ImgbestPlayerText.color = notMebestPlayerTextColour;
        }

        // Only the leader (placing 0) gets the leader height and background colour.
        if (player.placing == 0)
        {
            layoutElement.preferredHeight = leaderPreferredHeight;
            selectedImage.color = leaderColour;
        }
        else
        {
            layoutElement.preferredHeight = otherPreferredHeight;
            selectedImage.color = otherColour;
        }
            
        // The best-player badge is switched on or off in every call, so a reused row does not keep
        // it from a previous player.
        if ( player.isBestPlayer)
        {
            playerbestHierarchy.SetActive(true);
            return;

        }

        playerbestHierarchy.SetActive(false);

    }

    public void OnSelect()
    {
        // This passes the record stored by the last Populate call.
        GameEndedPopup.instance.SelectEnemy(player);
    }
}
