/*
 * Each time it is enabled, shows an end-of-season summary built from stored profile stats: the
 * season number, plus either a ranked or an unranked layout, chosen by how many ranked games were
 * completed before the reset. For the ranked layout it spawns a rank icon built from the pre-reset
 * Elo and game count. It then searches the inventory for the first podium item tied to that season
 * and shows its model and translated name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeasonEndPopup : MonoBehaviour
{

    [SerializeField] private GameObject rankedHierarchy;
    [SerializeField] private GameObject unrankedHierarchy;

    [SerializeField] private Text seasonNumberText;
    [SerializeField] private Transform rankParent;
    [SerializeField] private Transform rewardParent;
    [SerializeField] private Text rewardNameText;

    void OnEnable()
    {
        // Reads 0 when no season is stored.
        int seasonNumber = PlayerProfile.GetStatInt(PlayerProfileStats.SeasonEndToShow, 0);
        PlayerProfile.SetStat(PlayerProfileStats.SeasonEndToShow, 0);//clear it, as we don't want it to show again

        seasonNumberText.text = seasonNumber + "";

        int gamesPlayedInBetween = PlayerProfile.GetStatInt(PlayerProfileStats.PreResetGamesRankedCompleted, 0);
        // Inclusive test against the configured provisional-game count: if that count were 10, 9
        // games would show the unranked layout and 10 the ranked one.
        bool rankedGamesPlayedInBetween = (gamesPlayedInBetween >= dalratra.Singleton<DefaultVariables>.Instance.GetInt(StaticStrings.VariablesKeys.noOfProvisionalGames));

        rankedHierarchy.SetActive(rankedGamesPlayedInBetween);
        unrankedHierarchy.SetActive(!rankedGamesPlayedInBetween);

        if (rankedGamesPlayedInBetween)//they played some ranked games in between
        {

            var icon = GameObject.Instantiate(Global.GetRankIcon(LevelIconTypes.SEASON_END, gamesPlayedInBetween), rankParent);
            LevelIconStats.LevelIcon lvlIconStats = dalratra.Singleton<LevelIconStats>.Instance.GetLevelIconStatsForElo(PlayerProfile.GetStatInt(PlayerProfileStats.PreResetRankedElo, 0),
                PlayerProfile.GetStatInt(PlayerProfileStats.PreResetGamesRankedCompleted, 0));
            icon.GetComponent<LevelIcon>().Populate(lvlIconStats, 0, "", 0, 0, 0, 0);

            for (int i = 0; i < SaveGameInventory.Instance.itemsList.Count; i++)//look for podiums
            {
                if (SaveGameInventory.Instance.itemsList[i].ItemId.StartsWith("PODIUM")) //if it's a podium
                {
                    ShopItemInfo info = dalratra.Singleton<ShopItems>.Instance.GetShopItemInfo(SaveGameInventory.Instance.itemsList[i].ItemId);
                    // customData must hold an integer, or int.Parse throws.
                    if (int.Parse(info.customData) == seasonNumber)//if it's the right seasonNumber
                    {
                        int index = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.PODIUM, SaveGameInventory.Instance.itemsList[i].ItemId, true);//we'll need to 'pick' this one
                        Helpers.RemoveAllChildren(rewardParent);//clear what we already inside this (as it's the same rank so will be the same reward)
                        var obj = Instantiate(Global.settings.podiums[index].prefab, rewardParent);
                        Helpers.SetLayerRecursively(obj, rewardParent.gameObject.layer, true);

                        // The display name is the item id plus the _DISPLAYNAME suffix, looked up
                        // as a translation term.
                        rewardNameText.text = GUIUtils.GetTermTranslation(info.itemID + "_DISPLAYNAME");

                        // Only the first matching podium is shown.
                        break;

                    }
                }
            }

        }

    }

}
