/*
 * Fills a detailed leaderboard row. The shared base Populate handles placement, name, level and
 * elo, and this method then adds two ability icons, a dressed character model and a podium. Every
 * int argument after elo is an enum value or an index into a game settings list, so an
 * out-of-range value throws instead of falling back.
 */
using UnityEngine.UI;
using UnityEngine;

public class LeaderboardDetailsEntry : LeaderboardEntry
{
    [Header("Detail Entry Specific")]
    [SerializeField] private Image ability1Image;
    [SerializeField] private Image ability2Image;
    [SerializeField] private Transform podiumParent;
    [SerializeField] private SpawnObjectOnCreate blobSpawner;
    private Sprite defaultSkillSprite;

    public void DetailedPopulate(int a_placement, string a_name, int a_level, int a_elo, int a_ability1, int a_ability2, int a_colour, int a_hat, int a_face, int a_weapon, int a_tail, int a_podium)
    {
        // Always passes false for own-player, so the details panel shows the other-player styling.
        Populate(a_placement, false, a_name, a_level, a_elo);

        ability1Image.sprite = MetaAbilitiesStats.sortedStats[(Warrior.Ability.EAbilityType)a_ability1].iconSprite;
        ability2Image.sprite = MetaAbilitiesStats.sortedStats[(Warrior.Ability.EAbilityType)a_ability2].iconSprite;

        ArtContainer blob = blobSpawner.GetSpawnedObjectOrSpawnIfNotYetSpawned().GetComponent<ArtContainer>();

        blob.EquipItems(Global.settings.weaponsSingleHanded[a_weapon], Global.settings.hats[a_hat], Global.settings.faces[a_face], Global.settings.tails[a_tail]);
        UnlockableColour colourStat = Global.settings.colours[a_colour];
        blob.SwapMaterial(colourStat.innerMaterial, colourStat.outerMaterial);

        // Clears the parent first so repopulating does not stack podiums. The new podium and all
        // its children take the parent's layer.
        Helpers.RemoveAllChildren(podiumParent);
        Helpers.SetLayerRecursively(Instantiate(Global.settings.podiums[a_podium].prefab, podiumParent), podiumParent.gameObject.layer, true);
    }
}
