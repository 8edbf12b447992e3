/*
 * Registers the text maps and the match prefabs under Resources names, and builds the
 * GlobalSettings asset and the per-mode room sizes on request. Register adds the three CSV maps
 * first, then calls RegisterMatch. Settings makes a new GlobalSettings on each call and fills each
 * unlockable list from the id arrays at the top; each id also names the blank art object built for
 * it.
 */
using System;
using UnityEngine;

// The assets the code loads: the global settings asset, the prefabs Resources.Load is asked for, the pip-river maps.
public static partial class Prefabs
{
    /// <summary>
    /// Id lists for the unlockables; each id also names its art, and the length of Colours sets the
    /// highest random NPC colour.
    /// </summary>
    static readonly string[] Colours = { "COLOR_Green", "COLOR_Blue", "COLOR_Red", "COLOR_Gold", "COLOR_Shadow" };
    static readonly string[] Weapons = { "WEAPON_Wooden", "WEAPON_Iron", "WEAPON_Steel", "WEAPON_Flame", "WEAPON_Thunder" };
    static readonly string[] Hats = { "HAT_No Helmet", "HAT_Knight", "HAT_Hero", "HAT_Justice" };
    static readonly string[] Faces = { "FACE_No Face", "FACE_Knight", "FACE_Hero", "FACE_Justice" };
    static readonly string[] Tails = { "TAIL_No Back", "TAIL_Knight", "TAIL_Hero", "TAIL_Justice" };
    static readonly string[] Podiums = { "PODIUM_Default", "PODIUM_Bronze", "PODIUM_Silver", "PODIUM_Gold", "PODIUM_Diamond" };
    static readonly string[] RuneColours = { "Red", "Blue", "Green", "Yellow" };

    public static void Register()
    {
        // Pip-river maps: a header line, then rows of road point numbers on the NPC grid.
        Resources.Register("csv", new TextAsset("map\r,1,2,3,4,5,6,7,8\r,16,15,14,13,12,11,10,9"));
        // csv numbers 1 to 8 left to right on its first row and 9 to 16 right to left on its
        // second, so 8 sits over 9 and 16 over 1. csv1 and csv2 repeat this layout with 8 and 6
        // points.
        Resources.Register("csv1", new TextAsset("map\r,1,2,3,4\r,8,7,6,5"));
        Resources.Register("csv2", new TextAsset("map\r,1,2,3\r,6,5,4"));
        RegisterMatch();
    }

    public static PhotonNetworkManager.PlayersPerMode[] PlayersPerMode()
    {
        var modes = new[] { GameModeManager.GameMode.FREE_FOR_ALL, GameModeManager.GameMode.INFINITI, GameModeManager.GameMode.NOVICETUTORIAL,
            GameModeManager.GameMode.TEAM_5V5, GameModeManager.GameMode.SKILLTRYPLAY, GameModeManager.GameMode.CHALLENGE_BOSS,
            GameModeManager.GameMode.FFA_TUTORIAL, GameModeManager.GameMode.TEAM_2V2, GameModeManager.GameMode.BATTLE_ROYALE };
        // All nine modes get the same room size, with min and max both 10.
        return Array.ConvertAll(modes, m => new PhotonNetworkManager.PlayersPerMode { mode = m, minPlayersPerRoom = 10, maxPlayersPerRoom = 10 });
    }

    public static GlobalSettings Settings()
    {
        var s = ScriptableObject.CreateInstance<GlobalSettings>();
        s.botNames = new[] { "Bobo", "Kiki", "Momo", "Lulu", "Pip", "Zaza", "Nono", "Titi", "Fifi" };
        s.colours = new UnlockableColourList();
        // The materials are made with no shader; each colour carries only its id and two
        // materials.
        foreach (var id in Colours) s.colours.Add(new UnlockableColour { id = id, innerMaterial = new Material((Shader)null), outerMaterial = new Material((Shader)null) });
        s.weaponsSingleHanded = new UnlockableWeaponList();
        foreach (var id in Weapons) s.weaponsSingleHanded.Add(new UnlockableWeapon { id = id, weaponPrefab = Art(id) });
        s.hats = Unlockables(Hats); s.faces = Unlockables(Faces); s.tails = Unlockables(Tails);
        // Feat podium ids are the RewardTaskLevelType names, one per enum value, in value order.
        s.podiums = Unlockables(Podiums); s.featsPodiums = Unlockables(Enum.GetNames(typeof(RewardTaskLevel.RewardTaskLevelType)));
        s.runeColours = new RuneColourList();
        foreach (var name in RuneColours) s.runeColours.Add(new RuneColour { name = name, mainColour = new Material((Shader)null), symbolColour = new Material((Shader)null) });
        s.emotes = new GameObjectList();
        // Emotes are UI prefabs, each with displayTime 2, in the order Laugh, Cool, Cry, Angry.
        foreach (var name in new[] { "Emote_Laugh", "Emote_Cool", "Emote_Cry", "Emote_Angry" }) s.emotes.Add(Prefab<Emote>(name, true).Set("displayTime", 2f).gameObject);
        s.commonChestName = "COMMON_CHEST"; s.rareChestName = "RARE_CHEST"; s.epicChestName = "EPIC_CHEST"; s.legendaryChestName = "LEGENDARY_CHEST";
        s.coinsName = "COINS"; s.gemsName = "GEMS"; s.runeSlotName = "RUNE_SLOT";
        // RankIcons runs twice, so the ranked and unranked lists hold separate icon objects.
        s.rankIcons = RankIcons(); s.unrankedIcons = RankIcons();
        s.noRanklevelIconPrefab = LevelIconPrefab("NoRankLevelIcon");
        s.weaponPrefabSingleHanded = Locator<WeaponLocator>("WeaponHierarchy", true);
        s.shieldPrefab = Locator<ArtLocator>("ShieldHierarchy"); s.hatPrefab = Locator<ArtLocator>("HatHierarchy");
        s.facePrefab = Locator<ArtLocator>("FaceHierarchy"); s.tailPrefab = Locator<ArtLocator>("TailHierarchy");
        s.emptyPodium = Art("EmptyPodium"); s.runePrefab = Prefab<RuneArt>("Rune").gameObject; s.uiNotificationPrefab = Art("NotificationBadge");
        s.disabledButtonAlpha = 0.5f;
        // 5, the number of colour ids above.
        s.highestRandomNPCColour = Colours.Length;
        return s;
    }

    static UnlockablePrefabList Unlockables(string[] ids)
    {
        var list = new UnlockablePrefabList();
        foreach (var id in ids) list.Add(new UnlockablePrefab { id = id, prefab = Art(id) });
        return list;
    }

    static LevelIconWithIconType[] RankIcons()
    {
        // Two entries, regular and season end, each with its own newly built level icon.
        return new[]
        {
            new LevelIconWithIconType { iconType = LevelIconTypes.REGULAR, icon = LevelIconPrefab("LevelIcon") },
            new LevelIconWithIconType { iconType = LevelIconTypes.SEASON_END, icon = LevelIconPrefab("SeasonEndLevelIcon") },
        };
    }

    static GameObject LevelIconPrefab(string name)
    {
        using (EngineHost.Assets())
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.AddComponent<LevelIcon>().Set("elementsToColour", new UnityEngine.UI.MaskableGraphic[0]).Set("provisionalGameTickboxPrefab", WithReference("Tickbox")).Fill();
            return go;
        }
    }

    // The hierarchy an item is worn on: a locator that holds the item's art (the weapon's with its animator).
    static GameObject Locator<T>(string name, bool animated = false) where T : ArtLocator
    {
        using (EngineHost.Assets())
        {
            var go = new GameObject(name, typeof(T));
            // Only animated locators, here the weapon's, get an Animator child.
            if (animated) new GameObject("Animator", typeof(Animator)).transform.SetParent(go.transform, false);
            return go;
        }
    }

    // A blank piece of art (no components).
    static GameObject Art(string name)
    {
        using (EngineHost.Assets()) return new GameObject(name);
    }
}
