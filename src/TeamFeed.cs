/*
 * Runs the in-match pop-up banner in two layouts. The old layout is a single label tinted by team.
 * The new layout switches between friendly, enemy and activity panels, with three style variants
 * each for friendly and enemy. Each Show call turns the right layout on, restarts the enable
 * animation and sets a deadline that Update turns into one disable trigger. The object is only
 * deactivated by DisableAnimComplete, so a message stays up until that method is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays pop-up messages regarding kill chains, gameplay achievements, and other such status updates.
/// </summary>
public class TeamFeed : MonoBehaviour
{
    [Header("Pop-up message tuning")]
    [SerializeField] private Color textColorOwnTeam = Color.green;
    [SerializeField] private Color textColorOtherTeam = Color.red;
    [SerializeField] private Color textColorNeutral = Color.white;
    /// <summary>
    /// Seconds each message stays before the disable trigger; every new message restarts this
    /// countdown.
    /// </summary>
    [SerializeField] private float displayDuration = 3f;
    /// <summary>
    /// A state name played directly, while disableTriggerName is a trigger parameter on the same
    /// Animator.
    /// </summary>
    [SerializeField] private string enableAnimationName = "Enable";
    [SerializeField] private string disableTriggerName = "Disable";

    [Header("Hierarchy")]
    [SerializeField] private Text messageLabel;

    [Header("Animation")]
    [SerializeField] private Animator anim;

    [Header("NewStyle")]
    [SerializeField] private GameObject oldContent;
    [SerializeField] private GameObject newContent;

    [Header("Friendly")]
    [SerializeField] private GameObject friendlyObj;
    [SerializeField] private Text friendly_content;
    [SerializeField] private Text friendly_reachName;
    [SerializeField] private GameObject friendly_style1;
    [SerializeField] private GameObject friendly_style2;
    [SerializeField] private GameObject friendly_style3;

    [Header("Enemy")]
    [SerializeField] private GameObject enemyObj;
    [SerializeField] private Text enemy_content;
    [SerializeField] private Text enemy_reachName;
    [SerializeField] private GameObject enemy_style1;
    [SerializeField] private GameObject enemy_style2;
    [SerializeField] private GameObject enemy_style3;

    [Header("Activity")]
    [SerializeField] private GameObject activityObj;
    
    /// <summary>
    /// An absolute Time.time deadline, where 0 means no disable is pending.
    /// </summary>
    private float timeToDisable = 0f;


    private void Update()
    {
        // Clearing the deadline before firing makes the trigger fire once per message.
        if (timeToDisable != 0f && Time.time > timeToDisable)
        {
            timeToDisable = 0f;
            anim.SetTrigger(disableTriggerName);
        }
    }

    /// <summary>
    /// Null gives the neutral colour, true the own-team colour and false the other-team colour.
    /// </summary>
    public void Show(bool? a_ownTeam, string a_message)
    {
        if(!oldContent.activeSelf) { oldContent.SetActive(true); }
        if (newContent.activeSelf) { newContent.SetActive(false); }

        messageLabel.text = a_message;

        if (!a_ownTeam.HasValue)
            messageLabel.color = textColorNeutral;
        else
            messageLabel.color = a_ownTeam.Value ? textColorOwnTeam : textColorOtherTeam;

        timeToDisable = Time.time + displayDuration;
        gameObject.SetActive(true);
        // A new message overwrites the label and restarts the timer and animation, so messages
        // replace each other instead of queueing.
        anim.Play(enableAnimationName);
    }

    public void ShowOwnTeamHasFlag()
    {
    }

    public void ShowOwnTeamHasDroppedFlag()
    {
    }

    public void ShowOtherTeamHasFlag()
    {
    }

    public void ShowOtherTeamHasDroppedFlag()
    {
    }

    public void ShowOwnTeamIsWinning()
    {
    }

    public void ShowOwnTeamIsLosing()
    {
    }

    public void ShowOwnTeamCloseVictory()
    {
    }

    public void ShowOtherTeamCloseVictory()
    {
    }

    public void ShowFlagSpawned()
    {
    }

    public void ShowPlayerDisconnected(string a_playerName)
    {
    }

    public void ShowFlagAboutToSpawn(int a_timeUntilSpawn)
    {
    }

    public void ShowTimeRemaining(int a_time)
    {
        // TEAMTIPS_REMAINING is used as a format string with the time as its first argument, and
        // the message is shown in the neutral colour.
        Show(null, string.Format(GUIUtils.GetTermTranslation("TEAMTIPS_REMAINING"), a_time.ToString()));
    }

    public void ShowPlayerKillStreak(Controller a_player)
    {
        //If there is an available kill chain stat with this kill chain number
        if (dalratra.Singleton<KillChainPopupsStats>.Instance.statsById.ContainsKey(a_player.killsThisLife))
        {
            // The local player always gets the friendly panel. Another player gets it only when
            // teams are enabled and they share the local team, so in free-for-all every other
            // player's streak shows as enemy.
            if (a_player == PlayerController.localInstance)
                ShowNew(true, a_player.playerNameString, dalratra.Singleton<KillChainPopupsStats>.Instance.statsById[a_player.killsThisLife]);
            else
                ShowNew(GameModeManager.instance.teamsEnabled && a_player.team == PlayerController.localInstance.team, a_player.playerNameString, dalratra.Singleton<KillChainPopupsStats>.Instance.statsById[a_player.killsThisLife]);
        }
    }

    public void ShowActivitySingleDogMessage()
    {
        // Activity messages use the new layout with both team panels hidden.
        if (oldContent.activeSelf) { oldContent.SetActive(false); }
        if (!newContent.activeSelf) { newContent.SetActive(true); }

       if(friendlyObj.activeSelf) { friendlyObj.SetActive(false); }
        if(enemyObj.activeSelf) { enemyObj.SetActive(false); }

        if (!activityObj.activeSelf) { activityObj.SetActive(true); }

        timeToDisable = Time.time + displayDuration;
        gameObject.SetActive(true);
        anim.Play(enableAnimationName);
    }

    /// <summary>
    /// Styles are matched by exact string, so a DisplayStyle other than style1, style2 or style3
    /// leaves all three variants hidden.
    /// </summary>
    public void ShowNew(bool a_ownTeam, string a_name, KillChainPopupsStats.KillChainPopupsStat a_message)
    {
        if (oldContent.activeSelf) {oldContent.SetActive(false);}
        if(!newContent.activeSelf) {newContent.SetActive(true);}

        if (activityObj.activeSelf) { activityObj.SetActive(false); }

        // Exactly one team panel is active, chosen by a_ownTeam.
        friendlyObj.SetActive(a_ownTeam);
        enemyObj.SetActive(!a_ownTeam);
        
        if(a_ownTeam)
        {
            friendly_style1.SetActive(a_message.DisplayStyle.Equals("style1"));
            friendly_style2.SetActive(a_message.DisplayStyle.Equals("style2"));
            friendly_style3.SetActive(a_message.DisplayStyle.Equals("style3"));
            // The translation key is TEAMTIPS_ plus the stat's KillChainName.
            friendly_content.text = GUIUtils.GetTermTranslation("TEAMTIPS_" + a_message.KillChainName);
            friendly_reachName.text = a_name;
        }
        else
        {
            enemy_style1.SetActive(a_message.DisplayStyle.Equals("style1"));
            enemy_style2.SetActive(a_message.DisplayStyle.Equals("style2"));
            enemy_style3.SetActive(a_message.DisplayStyle.Equals("style3"));
            enemy_content.text = GUIUtils.GetTermTranslation("TEAMTIPS_" + a_message.KillChainName);
            enemy_reachName.text = a_name;
        }

        timeToDisable = Time.time + displayDuration;
        gameObject.SetActive(true);
        anim.Play(enableAnimationName);
    }

    public void DisableAnimComplete()
    {
        // Deactivating the object also stops Update until the next Show call reactivates it.
        gameObject.SetActive(false);
    }
}
