/*
 * Fills one leaderboard row from placement, name, level and elo. It switches between top-three,
 * regular and unranked layouts, tints the top three, picks a rank icon and rank text from the elo,
 * and resizes the placement digits by their count. The placement is stored so OnClick can ask the
 * static LeaderboardScreen.instance for that rank's details. A row must therefore be populated
 * before it is clicked, and the screen's Awake must already have run.
 */
using UnityEngine.UI;
using UnityEngine;

public class LeaderboardEntry : MonoBehaviour
{
    [Header("Placement")]
    [SerializeField] private GameObject top3Hierarchy;
    [SerializeField] private GameObject otherHierarchy;
    /// <summary>
    /// Every text here gets the same placement string and font size. The first one's current size
    /// is the fallback for the size search.
    /// </summary>
    [SerializeField] private Text[] placementText;
    [SerializeField] private MaskableGraphic[] top3ThingsToColour;
    [SerializeField] private Color firstColour;
    [SerializeField] private Color secondColour;
    [SerializeField] private Color thirdColour;

    [Header("Other")]
    [SerializeField] private GameObject ownPlayerHierarchy;
    [SerializeField] private GameObject otherPlayerHierarchy;
    [SerializeField] private GameObject rankedHierarchy;
    [SerializeField] private GameObject unrankedHierarchy;
    [SerializeField] private Text nameText;
    [SerializeField] private Text levelText;
    [SerializeField] private Transform iconIconParent;
    [SerializeField] private Text eloText;
    [SerializeField] private Text rankNameText;
    [SerializeField] private Text rankNumberText;
    /// <summary>
    /// Digit-count thresholds, read in order by the size search at the end of Populate.
    /// </summary>
    [SerializeField] private FontSizePerCharacters[] placementNumberFontSizes;

    /// <summary>
    /// Kept after Populate for OnClick, and 0 until Populate runs.
    /// </summary>
    private int placement;

    public void Populate(int a_placement, bool a_isOwnPlayer, string a_name, int a_level, int a_elo, bool a_isRanked = true)
    {
        placement = a_placement;

        if (a_isRanked)
        {
            // Placements 1 to 3 use the top-three layout. Everything else, including 0 or negative
            // values, uses the regular one.
            switch (placement)
            {
                case 1:
                case 2:
                case 3:
                    top3Hierarchy.SetActive(true);
                    otherHierarchy.SetActive(false);
                    break;
                default:
                    top3Hierarchy.SetActive(false);
                    otherHierarchy.SetActive(true);
                    break;
            }

            // Placements below 4 that are not 1 to 3 (0 or negatives) fall through to the white
            // default.
            if (placement < 4)
            {
                Color colourToUse;

                switch (placement)
                {
                    case 1:
                        colourToUse = firstColour;
                        break;
                    case 2:
                        colourToUse = secondColour;
                        break;
                    case 3:
                        colourToUse = thirdColour;
                        break;
                    default:
                        colourToUse = Color.white;
                        break;
                }

                for (int i = 0; i < top3ThingsToColour.Length; i++)
                {
                    // Only RGB is replaced, so each graphic keeps its own alpha and faded elements
                    // stay faded.
                    top3ThingsToColour[i].color = new Color(colourToUse.r, colourToUse.g, colourToUse.b, top3ThingsToColour[i].color.a);
                }
            }

            for (int i = 0; i < placementText.Length; i++)
            {
                placementText[i].text = placement.ToString();
            }

            // On this path the ranked and unranked roots are optional and are skipped when
            // unassigned.
            if (rankedHierarchy)
                rankedHierarchy.SetActive(true);

            if (unrankedHierarchy)
                unrankedHierarchy.SetActive(false);

        }
        else
        {
            // Unranked rows always use the regular layout, white tints and a dash instead of a
            // number.
            top3Hierarchy.SetActive(false);
            otherHierarchy.SetActive(true);

            for (int i = 0; i < top3ThingsToColour.Length; i++)
            {
                top3ThingsToColour[i].color = Color.white;
            }

            for (int i = 0; i < placementText.Length; i++)
            {
                placementText[i].text = "-";
            }

            rankedHierarchy.SetActive(false);
            unrankedHierarchy.SetActive(true);

        }

        if (ownPlayerHierarchy)
        {
            ownPlayerHierarchy.SetActive(a_isOwnPlayer);
        }

        if (otherPlayerHierarchy)
        {
            otherPlayerHierarchy.SetActive(!a_isOwnPlayer);
        }

        nameText.text = a_name;
        levelText.text = a_level.ToString();
        eloText.text = a_elo.ToString();
        // The tier is picked from elo alone, with int.MaxValue in the slot that LevelIcon fills
        // with matches played.
        LevelIconStats.LevelIcon leaderboardIconStat = dalratra.Singleton<LevelIconStats>.Instance.GetLevelIconStatsForElo(a_elo, int.MaxValue);

        Helpers.RemoveAllChildren(iconIconParent);
        // The icon prefab must carry IconIcon with pfx assigned, because its effect object is
        // switched off for leaderboard rows.
        Instantiate(leaderboardIconStat.icon, iconIconParent).GetComponent<IconIcon>().pfx.SetActive(false);

        rankNameText.text = leaderboardIconStat.rankName;
        rankNumberText.text = leaderboardIconStat.romanLevel;
        rankNameText.color = leaderboardIconStat.textColour;
        rankNumberText.color = leaderboardIconStat.textColour;

        // Sizing is skipped when no thresholds are set. Otherwise placementText needs at least one
        // entry, because its first size is the starting value.
        if (placementNumberFontSizes.Length > 0)
        {
            // Digit count comes from the stored number, not the shown text, so an unranked row
            // with placement 57 still sizes for two digits.
            int numberOfChars = placement.ToString().Length;
            int fontSizeToUse = placementText[0].fontSize;

            // Later passes overwrite earlier ones. Example with thresholds {1:40, 2:32, 3:24}:
            // placement 57 has two digits, and the last pass (2 < 3) takes the previous entry's
            // 32. Placement 100 has three digits, so the last pass fails 3 < 3 and takes its own
            // 24.
            for (int i = 0; i < placementNumberFontSizes.Length; i++)
            {
                if (numberOfChars < placementNumberFontSizes[i].characterNumber)
                {
                    if (i != 0)
                    {
                        fontSizeToUse = placementNumberFontSizes[i - 1].fontSize;
                    }
                }
                else
                {
                    if (i == placementNumberFontSizes.Length - 1)
                    {
                        fontSizeToUse = placementNumberFontSizes[placementNumberFontSizes.Length - 1].fontSize;
                    }
                }
            }

            for (int i = 0; i < placementText.Length; i++)
            {
                placementText[i].fontSize = fontSizeToUse;
            }
        }
    }

    public void OnClick()
    {
        // Sends the placement stored by the last Populate call.
        LeaderboardScreen.instance.DisplayDetailsPanel(placement);
    }
}
