/*
 * Builds the match's spawn zones and prefabs in code. RegisterMatch files the controllers, bodies,
 * pickups, maps and effects under Resources names. Prefab builders work inside an
 * EngineHost.Assets() scope, assign script fields with Set and call Fill afterwards, so every Set
 * value is in place before Fill runs. Some prefabs are cached in static fields behind properties
 * and built on first read, so every reader shares one instance; the rest are built fresh on each
 * call. Maps receive the pickup and flag spawner prefabs made earlier in RegisterMatch, so those
 * must be built first.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

// Where players, teams and NPCs spawn in the arena: zones spread over it, away from each other.
public static partial class Scenes
{
    /// <summary>
    /// Four 8-wide player zones sit at the corners (±12, ±12), team A's 16-wide zone at z 15 and
    /// team B's at z -15, and one 36-wide NPC zone at the centre. Under an unscaled parent the zone
    /// at (-12, -12) spans -16 to -8 on x and z, so the player zones don't overlap, and all of them
    /// lie inside the -44 to 44 square that Map's walls enclose.
    /// </summary>
    static void BuildSpawnZones(SpawnPosManager spawns)
    {
        spawns.playerSpawnZones = new[] { Zone(spawns, -12f, -12f, 8f), Zone(spawns, 12f, -12f, 8f), Zone(spawns, -12f, 12f, 8f), Zone(spawns, 12f, 12f, 8f) };
        spawns.teamASpawnZones = new[] { Zone(spawns, 0f, 15f, 16f) };
        spawns.teamBSpawnZones = new[] { Zone(spawns, 0f, -15f, 16f) };
        spawns.npcSpawnZones = new[] { Zone(spawns, 0f, 0f, 36f) };
        // An empty array rather than null, so there are no fixed zones to read.
        spawns.fixedSpawnZones = new Transform[0];
        spawns.minDistanceFromPlayerToSpawn = 4f;
    }

    /// <summary>
    /// Makes a BoxCollider child of the SpawnPosManager, placed in world space at (x, 0, z) with
    /// size (size, 0, size), so the zone is a flat square with no height.
    /// </summary>
    static BoxCollider Zone(SpawnPosManager spawns, float x, float z, float size)
    {
        var zone = Make.Obj<BoxCollider>("SpawnZone", spawns.transform);
        zone.transform.position = new Vector3(x, 0f, z);
        zone.size = new Vector3(size, 0f, size);
        return zone;
    }
}

// The match's prefabs: the local and bot controllers with their effects, the Player bodies, stats bars and maps.
public static partial class Prefabs
{
    /// <summary>
    /// Caches for the lazily built prefabs; each stays null until its property is first read.
    /// </summary>
    static GameObject s_StatsBar, s_Npc, s_NpcPip, s_StatPip, s_Spike;
    static BotController s_BotController;

    /// <summary>
    /// Built through Controller&lt;T&gt; on first read and cast back, because Controller&lt;T&gt;
    /// returns the base type. RegisterMatch registers this same cached object.
    /// </summary>
    public static BotController BotController { get { return s_BotController ?? (s_BotController = (BotController)Controller<BotController>("BotController")); } }
    /// <summary>
    /// Unlike the cached properties, TutorialPoint and MapBlob build a new blank object on every
    /// read.
    /// </summary>
    public static GameObject TutorialPoint { get { return Art("TutorialPoint"); } }
    public static GameObject MapBlob { get { return Art("MapBlob"); } }
    public static GameObject StatsBar { get { return s_StatsBar ?? (s_StatsBar = MakeStatsBar()); } }
    public static GameObject Spike { get { return s_Spike ?? (s_Spike = Pfx("Spike", typeof(Spike))); } }

    static void RegisterMatch()
    {
        // PlayerController is built fresh here, while BotController comes from its cache;
        // Controller<T> gives both the same ability and effect setup.
        Resources.Register("PlayerController", Controller<PlayerController>("PlayerController").gameObject);
        Resources.Register("BotController", BotController.gameObject);
        // Two bodies under different names; only the bot one gets a NavMeshAgent.
        Resources.Register("Player", Body("Player", false));
        Resources.Register("Player_Bot", Body("Player_Bot", true));
        Resources.Register("LoadingPanel", LoadingPanel());
        Resources.Register("NpcPip", NpcPip);
        Resources.Register("StatPip", StatPip);
        Resources.Register("Fireball", Prefab<Fireball>("Fireball").gameObject);
        // The pickups a controller uses: the thrown bomb (its collider's radius is the blast's), its aiming range, the spike.
        Resources.Register("Bomb", BombPrefab());
        Resources.Register("BombRange", Prefab<BombRange>("BombRange").gameObject);
        // The key is the object's own name, which Pfx set to "Spike".
        Resources.Register(Spike.name, Spike);
        // Skill effects named by the SkillEffects sheet.
        foreach (var fx in new[] { "FX_Fireball_Flame_1", "FX_Fireball_Flame_2" }) Resources.Register(fx, Prefab<Fireball>(fx).gameObject);
        // The fireball effects above each carry a Fireball script; these attack and hook effects
        // and the rank icons below are blank art.
        foreach (var fx in new[] { "FX_Attack_Flame_1", "FX_Attack_Flame_2", "FX_Hook_Justice_1", "FX_Hook_Justice_2" }) Resources.Register(fx, Art(fx));
        foreach (var rank in new[] { "RankIcon_Unranked", "RankIcon_Bronze", "RankIcon_Silver", "RankIcon_Gold", "RankIcon_Diamond" })
            Resources.Register(rank, Art(rank));
        // Registered under its own name, PickupSpawner, and kept so it can be handed to every map
        // below.
        var spawner = PickupSpawnerPrefab();
        Resources.Register(spawner.name, spawner);
        // Each type is registered as "Pickup_" plus its enum name, e.g. Pickup_HealthSmall. The
        // three health sizes share PickupHealth and differ only by the healthType that
        // PickupPrefab sets.
        foreach (var (type, prefab) in new (Pickup.Types, Type)[] { (Pickup.Types.HealthSmall, typeof(PickupHealth)), (Pickup.Types.HealthMedium, typeof(PickupHealth)),
            (Pickup.Types.HealthLarge, typeof(PickupHealth)), (Pickup.Types.Bomb, typeof(PickupBomb)), (Pickup.Types.Shield, typeof(PickupShield)),
            (Pickup.Types.Spike, typeof(PickupSpike)), (Pickup.Types.Flag, typeof(PickupFlag)), (Pickup.Types.MagicBomb, typeof(PickupMagicBomb)) })
            Resources.Register("Pickup_" + type, PickupPrefab(type, prefab));
        // The 5v5 map's flag station: its flag scores for the team that holds it.
        var flagSpawner = PickupSpawnerPrefab("FlagSpawner", Pickup.Types.Flag);
        Resources.Register(flagSpawner.name, flagSpawner);
        // Every LevelMap value except None is registered under its enum name. Only Level_Map_5v5
        // gets the flag spawner; the rest pass null, so Map adds just the central station.
        foreach (GameModeManager.LevelMap map in Enum.GetValues(typeof(GameModeManager.LevelMap)))
            if (map != GameModeManager.LevelMap.None)
                Resources.Register(map.ToString(), Map(map.ToString(), spawner, map == GameModeManager.LevelMap.Level_Map_5v5 ? flagSpawner : null));
    }

    /// <summary>
    /// The throw curve rises from 0 to 1 halfway through and falls back to 0 at the end, so it
    /// peaks mid-throw. The indicator sprite is a child so it moves with the bomb, and it is the
    /// only entry in fadingIndicatorRenderers.
    /// </summary>
    static GameObject BombPrefab()
    {
        using (EngineHost.Assets())
        {
            var bomb = new GameObject("Bomb").AddComponent<Bomb>();
            bomb.gameObject.AddComponent<SphereCollider>().radius = 3f;
            var indicator = new GameObject("FadingIndicator").AddComponent<SpriteRenderer>();
            indicator.transform.SetParent(bomb.transform, false);
            bomb.Set("fadingIndicatorRenderers", new[] { indicator }).Set("throwAnimCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f)));
            return bomb.Fill().gameObject;
        }
    }

    // A map: blank ground with one pickup station in the middle and a flag station beside it where given, walled round on the
    // walls' layer 9 (fireballs stop there, bots can't see through).
    static GameObject Map(string name, GameObject spawner, GameObject flagSpawner)
    {
        using (EngineHost.Assets())
        {
            var map = new GameObject(name);
            // A wall at x 0 is 92 long in x and 2 thick, and a wall at z 0 the other way round.
            // The one at z 45 spans x -46 to 46 and z 44 to 46, so the ends overlap at the corners
            // and close a 4-high square from -44 to 44 inside.
            foreach (var (x, z) in new[] { (0f, 45f), (0f, -45f), (45f, 0f), (-45f, 0f) })
            {
                var wall = new GameObject("Wall") { layer = 9 }.AddComponent<BoxCollider>();
                wall.transform.SetParent(map.transform, false);
                wall.transform.localPosition = new Vector3(x, 0f, z);
                wall.size = new Vector3(x == 0f ? 92f : 2f, 4f, z == 0f ? 92f : 2f);
            }
            // The main station sits at the map's origin with id 0; a flag station, when given,
            // sits 6 units along x with id 1, so the two locators have distinct ids.
            Locator(map, spawner, Vector3.zero, 0);
            if (flagSpawner) Locator(map, flagSpawner, new Vector3(6f, 0f, 0f), 1);
            return map;
        }
    }

    /// <summary>
    /// Adds a PickupLocator child at a local position with its spawner prefab and id. Set returns
    /// the component, which lets the id assignment chain onto it.
    /// </summary>
    static void Locator(GameObject map, GameObject spawner, Vector3 position, byte id)
    {
        var locator = new GameObject("PickupLocator", typeof(PickupLocator));
        locator.transform.SetParent(map.transform, false);
        locator.transform.localPosition = position;
        locator.GetComponent<PickupLocator>().Set("prefabToSpawn", spawner).id = id;
    }

    /// <summary>
    /// The default call makes the plain spawner with override None; a name and type give a variant
    /// such as the flag spawner. Every spawner gets its own PickupPlatform prefab, built with depth
    /// 1.
    /// </summary>
    static GameObject PickupSpawnerPrefab(string name = "PickupSpawner", Pickup.Types type = Pickup.Types.None)
    {
        using (EngineHost.Assets())
        {
            var spawner = new GameObject(name).AddComponent<PickupSpawner>().Set("spawnerPrefab", Prefab<PickupPlatform>("PickupPlatform", false, 1));
            spawner.pickupOverride = type;
            return spawner.gameObject;
        }
    }

    static GameObject PickupPrefab(Pickup.Types type, Type script)
    {
        using (EngineHost.Assets())
        {
            // The script is added by the constructor and fetched back as the Pickup base, so
            // script must derive from Pickup or pickup is null.
            var pickup = new GameObject("Pickup_" + type, script).GetComponent<Pickup>();
            // Only health pickups take the type as healthType; the others differ by script alone.
            if (pickup is PickupHealth) pickup.Set("healthType", type);
            // Art is a new blank object named PickupArt_ plus the type, e.g. PickupArt_Bomb.
            return pickup.Set("artPrefab", Art("PickupArt_" + type)).Fill().gameObject;
        }
    }

    // A prefab with one script, its inspector fields wired by Make.Fill.
    public static T Prefab<T>(string name, bool ui = false, int depth = 0) where T : Component
    {
        // With ui true the object comes from Make.Ui instead of a bare GameObject; depth is passed
        // on to Fill.
        using (EngineHost.Assets()) return (ui ? Make.Ui(name) : new GameObject(name)).AddComponent<T>().Fill(depth);
    }

    /// <summary>
    /// Cached on first read and registered from that cache, so later reads return the registered
    /// object.
    /// </summary>
    public static GameObject NpcPip { get { return s_NpcPip ?? (s_NpcPip = Prefab<NpcPip>("NpcPip", false, 1).gameObject); } }
    public static GameObject StatPip { get { return s_StatPip ?? (s_StatPip = Prefab<StatPip>("StatPip", false, 1).gameObject); } }
    /// <summary>
    /// The NPC's art prefab is a separate NPCArt object, assigned by Set after Prefab has already
    /// run Fill on the NPC.
    /// </summary>
    public static GameObject Npc { get { return s_Npc ?? (s_Npc = Prefab<NPC>("NPC").Set("artPrefab", Prefab<NPCArtContainer>("NPCArt").gameObject).gameObject); } }

    static GameObject LoadingPanel()
    {
        using (EngineHost.Assets())
        {
            var panel = Make.Ui<LoadingPanel>("LoadingPanel");
            // The label is made under the panel and assigned as loadingText before Fill.
            panel.Set("loadingText", Make.Label("LoadingText", panel.transform, "Loading...").gameObject).Fill();
            return panel.gameObject;
        }
    }

    // A blank effect prefab, with the components the code reads from it.
    static GameObject Pfx(string name, params Type[] components)
    {
        using (EngineHost.Assets()) return new GameObject(name, components);
    }

    /// <summary>
    /// The GameObjectReference points at the object's own child named Radius. The successful-block
    /// and nova effects and the level icon's tickbox use this shape.
    /// </summary>
    public static GameObject WithReference(string name)
    {
        using (EngineHost.Assets())
        {
            var go = new GameObject(name, typeof(GameObjectReference));
            var radius = new GameObject("Radius");
            radius.transform.SetParent(go.transform, false);
            go.GetComponent<GameObjectReference>().reference = radius;
            return go;
        }
    }

    static Controller Controller<T>(string name) where T : Controller
    {
        using (EngineHost.Assets())
        {
            // Each call builds a full new set: the controller, an AbilityComponent, new Hook, Slam
            // and SpinAttack prefabs, and a separate object for every effect field, so no two
            // controllers share an effect.
            var go = new GameObject(name);
            var c = go.AddComponent<T>();
            var abilities = go.AddComponent<Warrior.Ability.AbilityComponent>();
            var hook = Prefab<Hook>("Hook");
            // The hook's hook array holds only its own transform.
            abilities.Set("hookPrefab", hook.Set("hook", new[] { hook.transform }));
            var slam = Prefab<Slam>("Slam");
            // A trigger collider reports overlaps without physically pushing bodies.
            slam.GetComponent<SphereCollider>().isTrigger = true;
            abilities.Set("slamPrefab", slam);
            abilities.Set("abilityPrefabs", new Warrior.Ability.Ability[] { Prefab<SpinAttack>("SpinAttack") });
            c.levelUpPFX = Pfx("LevelUpPFX"); c.stunPFX = Pfx("StunPFX"); c.healPFX = Pfx("HealPFX"); c.healPickupPFX = Pfx("HealPickupPFX");
            c.shieldPFX = Pfx("ShieldPFX"); c.spinHitPFX = Pfx("SpinHitPFX");
            // Effects that need a script are built with that component and filled; the rest are
            // blank objects.
            c.slamWarmupPFX = Pfx("SlamWarmupPFX", typeof(SlamWarmupDisplay)).GetComponent<SlamWarmupDisplay>().Fill();
            c.flagHeldPFX = Pfx("FlagHeldPFX", typeof(Flag)); c.flagHeldPFX.GetComponent<Flag>().Fill();
            c.preChargePFX = Pfx("PreChargePFX"); c.chargePFX = new[] { Pfx("ChargePFX1"), Pfx("ChargePFX2"), Pfx("ChargePFX3") };
            c.counterPFX = Pfx("CounterPFX"); c.reachAttackImpactPFX = Pfx("ReachAttackImpactPFX"); c.spikeImpactPFX = Pfx("SpikeImpactPFX");
            c.attackImpactPfx = Pfx("AttackImpactPFX"); c.counterImpactPfx = Pfx("CounterImpactPFX"); c.failedAttackImpactPfx = Pfx("FailedAttackImpactPFX");
            c.blockedAttackImpactPfx = Pfx("BlockedAttackImpactPFX"); c.startFireballPFX = Pfx("StartFireballPFX"); c.startHookPFX = Pfx("StartHookPFX");
            c.spawnPFX = Pfx("SpawnPFX"); c.abilityIndicator = Pfx("AbilityIndicator", typeof(AbilityDirectionIndicator)).GetComponent<AbilityDirectionIndicator>().Fill();
            c.attack1Pfx = Pfx("Attack1PFX"); c.attack2Pfx = Pfx("Attack2PFX"); c.attack3Pfx = Pfx("Attack3PFX"); c.attack4Pfx = Pfx("Attack4PFX");
            c.counterAttackPfx = Pfx("CounterAttackPFX"); c.blockStartPFX = Pfx("BlockStartPFX"); c.blockPFX = Pfx("BlockPFX", typeof(Animator));
            c.successfulBlockPFX = WithReference("SuccessfulBlockPFX"); c.blockBrokenPFX = Pfx("BlockBrokenPFX"); c.novaPFX = WithReference("NovaPFX");
            // The spike is the cached Spike prefab, shared by every controller and by the Spike
            // entry in RegisterMatch.
            c.Set("spikePrefab", Spike);
            // Only bot controllers get emote lists: kills carry emotes 0 and 1, deaths 2 and 3.
            if (c is BotController bot) { bot.Set("onKillEmotes", new byte[] { 0, 1 }).Set("onDeathEmotes", new byte[] { 2, 3 }); }
            return c;
        }
    }

    // The blob a controller drives: Player on the root, the art under it.
    static GameObject Body(string name, bool bot)
    {
        using (EngineHost.Assets())
        {
            // On the players' layer 8 that fireballs, hooks and slams look for (GrassHideable moves a hidden body to 11).
            var go = new GameObject(name) { layer = 8 };
            // A capsule's default height is 2, so a centre at y 1 puts its base at the root's
            // origin and its top at y 2, where the AboveHeadAnchor sits.
            go.AddComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
            var player = go.AddComponent<Player>();
            go.AddComponent<GrassHideable>();
            if (bot) go.AddComponent<NavMeshAgent>();
            var anchor = new GameObject("AboveHeadAnchor");
            anchor.transform.SetParent(go.transform, false);
            anchor.transform.localPosition = new Vector3(0f, 2f, 0f);
            player.Set("aboveHeadAnchor", anchor.transform);
            // Art holds Unit, and UnitArtObject is filled before the container receives it and is
            // filled itself; PreviewBlob builds the same pair.
            var art = new GameObject("Art");
            art.transform.SetParent(go.transform, false);
            var container = art.AddComponent<ArtContainer>();
            var unit = new GameObject("Unit");
            unit.transform.SetParent(art.transform, false);
            container.artObject = unit.AddComponent<UnitArtObject>().Fill();
            container.Set("renderersToNotFlashOnHit", new Renderer[0]).Fill();
            return go;
        }
    }

    static GameObject MakeStatsBar()
    {
        using (EngineHost.Assets())
        {
            // Starts with a RectTransform so the bar is a UI element; its property caches it, so
            // it is built once.
            var go = new GameObject("StatsBar", typeof(RectTransform));
            go.AddComponent<StatsBar>().Fill();
            return go;
        }
    }
}
