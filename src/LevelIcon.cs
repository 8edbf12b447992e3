/*
 * Shows a player's level, name, XP progress and elo rank badge. The short Populate fills name,
 * level and XP. The longer one calls it first, then adds rank name, icon, roman numeral, tint,
 * provisional-game ticks and a rank bar scaled between the current and next tier's elo. Both
 * overloads can write back to saved player data: a blank name or level 0 rewrites the stored
 * value, and an unset current elo is seeded with the tier floor.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIcon : MonoBehaviour
{
    [SerializeField] private Text levelNumber;
    [SerializeField] private Text rankNumber;
    [SerializeField] private Text[] additionalRankNumbers;
    public Text nameText;
    [SerializeField] private GameObject levelHierarchy;
    [SerializeField] private Transform rankParent;
    [SerializeField] private MaskableGraphic[] elementsToColour;
    [SerializeField] private Text rankName;
    /// <summary>
    /// Share of the rank bar that one full tier fills. At the default 0.5, reaching the next tier
    /// fills half the bar.
    /// </summary>
    [SerializeField] private float rankFillMaxAmount = .5f;

    [Header("XP Fill")]
    [SerializeField] private Image xpBar;
    [SerializeField] private Text currentXP;
    [SerializeField] private Text maxXP;
    [SerializeField] private Image slider;
    [SerializeField] private Text currentEloName;

    [Header("Rank Fill")]
    [SerializeField] private Image rankBar;

    [Header("Provisional Games")]
    [SerializeField] private Text provisionalGamesPlayed;
    [SerializeField] private Text totalProvisionalGames;
    [SerializeField] private GameObject provisionalGameTickboxPrefab;
    [SerializeField] private Transform provisionalGameTickboxParent;

    public void Populate(int a_level = 0, string a_name = "", int a_xp = 0, int a_maxXP = 0)
    {
        // Name defaulting, including the write to the saved display name, only happens when
        // nameText is assigned.
        if (nameText != null)
        {
            if (string.IsNullOrEmpty(a_name))
            {
                // A blank name also overwrites the account's display name with the translated
                // default.
                SaveGameAccountInfo.Instance.DisplayName = GUIUtils.GetTermTranslation("DEFAULT_PLAYERNAME");
                nameText.text = GUIUtils.GetTermTranslation("DEFAULT_PLAYERNAME");
            }
            else
            {
                nameText.text = a_name;
            }
        }

        // Level handling, including the profile write, is skipped when levelNumber is unassigned.
        if (levelNumber != null)
        {
            // Level 0 is treated as unset: the level block is hidden, the profile level is stored
            // as 1, and 1 is shown.
            if (a_level == 0)
            {
                if (levelHierarchy != null)
                {
                    levelHierarchy.SetActive(false);
                }

                PlayerProfile.SetStat(PlayerProfileStats.Level, 1);
                a_level = 1;
                levelNumber.text = a_level.ToString();
            }
            else
            {
                if (levelHierarchy != null)
                {
                    levelHierarchy.SetActive(true);
                }

                levelNumber.text = a_level.ToString();
            }
        }

        // This checks xpBar but fills slider, so slider must be assigned whenever xpBar is. The
        // float cast avoids integer division; for example, 30 of 120 XP gives 0.25.
        if (xpBar != null)
        {
            slider.fillAmount = a_xp / (float)a_maxXP;
        }
    }

    public void Populate(LevelIconStats.LevelIcon a_icon, int a_level = 0, string a_name = "", int a_xp = 0, int a_maxXP = 0, int a_matchesPlayed = 0, int a_elo = 0)
    {
        Populate(a_level, a_name, a_xp, a_maxXP);

        // The translation key is PROFILE_GRADE_ plus the upper-cased rank name, and currentEloName
        // reuses the same key.
        if (rankName) rankName.text = GUIUtils.GetTermTranslation($"PROFILE_GRADE_{a_icon.rankName.ToUpper()}");

        if(rankParent)
        {
            Helpers.RemoveAllChildren(rankParent);
            Instantiate(a_icon.icon, rankParent);
        }

        if (rankNumber != null)
        {
            rankNumber.text = a_icon.romanLevel;

        }
        
        if (currentEloName != null)
            currentEloName.text = GUIUtils.GetTermTranslation($"PROFILE_GRADE_{a_icon.rankName.ToUpper()}") + " " + a_icon.romanLevel;

        for (int i = 0; i < additionalRankNumbers.Length; i++)
        {
            additionalRankNumbers[i].text = a_icon.romanLevel;
        }

        for (int i = 0; i < elementsToColour.Length; i++)
        {
            elementsToColour[i].color = new Color(a_icon.textColour.r, a_icon.textColour.g, a_icon.textColour.b, elementsToColour[i].color.a);
        }

        if (provisionalGamesPlayed)
        {
            provisionalGamesPlayed.text = a_matchesPlayed.ToString();
        }

        // The provisional game count from shared variables decides how many ticks are built.
        int provisionalGameNum = dalratra.Singleton<DefaultVariables>.Instance.GetInt(StaticStrings.VariablesKeys.noOfProvisionalGames);
        
        if (totalProvisionalGames)
        {
            totalProvisionalGames.text = dalratra.Singleton<DefaultVariables>.Instance.GetInt(StaticStrings.VariablesKeys.noOfProvisionalGames).ToString();
        }

        if (provisionalGameTickboxParent && provisionalGameTickboxPrefab)
        {
            Helpers.RemoveAllChildren(provisionalGameTickboxParent);
            for (int i = 0; i < provisionalGameNum; i++)
            {
                // Spawns the tick under the parent's parent, then reparents it with SetParent's
                // default of keeping world position. The tick therefore keeps the world placement
                // it got under the outer parent.
                GameObject tick = Instantiate(provisionalGameTickboxPrefab, provisionalGameTickboxParent.parent);
                tick.transform.SetParent(provisionalGameTickboxParent);

                // Tick i shows as done when more than i matches were played, so 3 played out of 5
                // ticks fills the first three. The prefab must carry GameObjectReference.
                tick.GetComponent<GameObjectReference>().reference.gameObject.SetActive(a_matchesPlayed > i);
            }
        }

        int index;
        // The tier is looked up by the icon's own elo, not a_elo, and its index sets the bar's
        // range.
        int floor = dalratra.Singleton<LevelIconStats>.Instance.GetLevelIconStatsForElo(a_icon.elo, a_matchesPlayed, out index).elo;

        // A negative index means no tier matched, and the bar is emptied.
        if (index >= 0)
        {
            int roof;

            if (index + 1 < dalratra.Singleton<LevelIconStats>.Instance.levelIcons.Count)
            {
                roof = dalratra.Singleton<LevelIconStats>.Instance.levelIcons[index + 1].elo;
            }
            else
            {
                // On the last tier, both ends of the range use the previous tier's threshold.
                floor = dalratra.Singleton<LevelIconStats>.Instance.levelIcons[index - 1].elo;
                roof = floor;
            }

            // Zero counts as unset, so the saved current elo is seeded with the tier floor.
            if (SaveGameManager.PlayerCurrentElo == 0)
            {
                SaveGameManager.PlayerCurrentElo = floor;
            }

            if (rankBar != null)
            {
                // Example: floor 1000, roof 1200 and a_elo 1100 give progress 0.5, times the
                // default 0.5, for a fill of 0.25.
                rankBar.fillAmount = (a_elo - floor) / (float)(roof - floor) * rankFillMaxAmount;
            }
        }
        else
        {
            if (rankBar != null)
            {
                rankBar.fillAmount = 0;
            }
        }
    }

    public void UpdateName(string name)
    {
        // A null name leaves the text untouched. An empty name shows the translated board
        // placeholder, which uses a different key from Populate's default.
        if (name != null)
        {
            if (string.IsNullOrEmpty(name))
                nameText.text = GUIUtils.GetTermTranslation("BOARD_PLAYERNAME");
            else
                nameText.text = name;
        }
    }

}
