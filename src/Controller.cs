/*
 * Keeps one player's state across that player's lives. It holds a unique 1-based id, team, level,
 * XP, score, kills and deaths, the held pickup, abilities and rune multipliers. Awake registers it
 * in the static instances list and replaces each effect prefab field with an inactive, unparented
 * clone. ReparentPFX moves those clones onto each spawned blob and parks them again. The first
 * spawn waits for three stages counted in readyToInitialise: equipment (RpcSetEquip), id
 * (UniqueIdHasBeenSet) and spawn position (OnSpawnPointSet). XP enters through RpcSetXP, which
 * rolls overflow into levels and calls SetLevel to reload currentStats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using static Warrior.Ability.Ability;

// Controllers control everything about a specific player.
public class Controller : MonoBehaviour
{
    /// <summary>
    /// Static registry of controllers: created by the first Awake, appended in each Awake, and
    /// pruned in OnDestroy. GetControllerFromIndex, the team counters and DisableAllPlayers read it
    /// without a null check, so they need at least one Awake to have run first.
    /// </summary>
    public static List<Controller> instances;

    /// <summary>
    /// Level cap used by maxLevel in TEAM_5V5 while the held-flag effect is inactive or teams are
    /// off.
    /// </summary>
    public int team5v5MaxLevel = 5;

    /// <summary>
    /// Higher TEAM_5V5 cap used by maxLevel while flagHeldPFX is active and teams are enabled; with
    /// the defaults the cap moves from 5 to 10.
    /// </summary>
    public int team5v5getMagicBlobLevel = 10;
    // Destroys /  instantiates blobs and manages its connection to the server.
    public Equipment equip { get; protected set; }
    /// <summary>
    /// Set to 1 in Awake and ResetState; RpcSendStateToNewController can overwrite it with a synced
    /// value.
    /// </summary>
    internal float pickupSpeedMult = 1f;
    /// <summary>
    /// Reusable result buffer; Awake sets its capacity to 64, so filling it with up to 64 items
    /// does not grow the backing array.
    /// </summary>
    internal List<LevelManager.IGridItem> radiusCheckResults = new List<LevelManager.IGridItem>();

    [SerializeField]
    private Vector2 emotesOffset = new Vector2();
    [SerializeField]
    GameObject spikePrefab;

    /// <summary>
    /// True for every controller whose isBot override returns false, so any non-bot counts here.
    /// </summary>
    public bool isMe { get { return !isBot; } }
    public virtual bool isBot { get { return false; } }

    /// <summary>
    /// Assigned in Awake as the lowest free id; SpawnPlayer hands it to the new Player, and
    /// OnDestroy frees the spawn position stored under it.
    /// </summary>
    public virtual int PlayerId { get; set; }

    public string playFabUserID { get; set; }

    /// <summary>
    /// Set by OnDeath/RpcOnDeath and cleared by ResetStateAll; TryPickupItem refuses pickups while
    /// it is true, and RpcOnDeath counts the controllers where it is false.
    /// </summary>
    public bool isDead { get; protected set; }
    public string playerNameString { get; set; }

    /// <summary>
    /// Grows by Time.deltaTime in Update, is zeroed by ResetStateAll and can be replaced by
    /// RpcSendStateToNewController; IsInvincible compares it to the spawn invincibility time.
    /// </summary>
    public float timeAlive { get; private set; }
    public int highestLevel { get; set; }
    public bool isInScoreboard { get; set; }
    /// <summary>
    /// Advances only while isInScoreboard is true and is zeroed in ResetFromPregameFinishedAll.
    /// </summary>
    public float timeInScoreboard { get; private set; }
    /// <summary>
    /// Example: spawnInvincibilityTime 3 and timeAlive 2.5 gives true outside the tutorial, so
    /// OnDeath returns without counting a death; in the tutorial this is false at any time.
    /// </summary>
    public bool IsInvincible() { return timeAlive < currentStats.spawnInvincibilityTime && !GameModeManager.instance.inTutorial; }
    /// <summary>
    /// -1 when teams are off; otherwise Awake picks 0 or 1. The static team counters use it
    /// directly as an array index.
    /// </summary>
    public int team { get; set; }
    /// <summary>
    /// Stats row for the current level, reloaded by Awake, SetLevel and the TEAM_5V5 branch of
    /// ResetStateAll; bots read the bot table with their own stats index instead of the player
    /// table.
    /// </summary>
    public PlayerStats.LevelStats currentStats { get; private set; }

    /// <summary>
    /// Restored to true by ResetStateAll on each reset.
    /// </summary>
    internal bool canBlock = true;

    #region Effects

    /// <summary>
    /// Effect prefab references. Awake swaps each field for a clone at scene root, so after Awake
    /// these fields hold the clones, and OnDestroy destroys them.
    /// </summary>
    [Header("PFX")]
    public GameObject levelUpPFX;
    public GameObject stunPFX;
    public GameObject healPFX;
    public GameObject healPickupPFX;
    public GameObject shieldPFX;
    public GameObject spinHitPFX;
    public SlamWarmupDisplay slamWarmupPFX;
    public GameObject flagHeldPFX;
    public GameObject preChargePFX;
    /// <summary>
    /// Every element is replaced in place by its own inactive clone in Awake.
    /// </summary>
    public GameObject[] chargePFX;
    public GameObject counterPFX;
    public GameObject reachAttackImpactPFX;
    public GameObject spikeImpactPFX;
    public GameObject attackImpactPfx;
    public GameObject counterImpactPfx;
    public GameObject failedAttackImpactPfx;
    public GameObject blockedAttackImpactPfx;
    public GameObject startFireballPFX;
    public GameObject startHookPFX;
    public GameObject spawnPFX;
    /// <summary>
    /// Cloned in Awake like the other effects but left active, and carried with the blob by
    /// ReparentPFX.
    /// </summary>
    public AbilityDirectionIndicator abilityIndicator;
    public GameObject attack1Pfx;
    public GameObject attack2Pfx;
    public GameObject attack3Pfx;
    public GameObject attack4Pfx;
    public GameObject counterAttackPfx;

    public GameObject blockStartPFX;
    public GameObject blockPFX;
    public GameObject successfulBlockPFX;
    public GameObject blockBrokenPFX;
    public GameObject novaPFX;

    /// <summary>
    /// Skin effects loaded on demand from Resources by the Load*PFX methods; they stay null until a
    /// skin applies, which is why ReparentPFX checks each one for null.
    /// </summary>
    private GameObject JumpAttackSkillPFX;
    private GameObject Attack2EffectPFX;
    private GameObject Attack3EffectPFX;
    [HideInInspector]
    public GameObject HookLaunchSkillPFX;

    /// <summary>
    /// Components cached from the clones in Awake, so callers need not look them up each time.
    /// </summary>
    internal PFXPauseResume shieldPFXPauseScript;
    internal Renderer[] blockPFXRenderer;
    internal Animator blockPFXAnimator;
    /// <summary>
    /// Transform of the object that the clone's GameObjectReference points to, kept for scaling the
    /// block radius display.
    /// </summary>
    internal Transform successfulBlockRadiusScale;
    internal Transform novaRadiusScale;

    /// <summary>
    /// Resource names for skin effects: Fireball defaults to "Fireball" and ResetSkillEffect
    /// restores it, while the others stay empty until TryUseSkillEffect or SetSkillEffect fills
    /// them.
    /// </summary>
    internal string FireballEffectPathName = "Fireball";
    internal string DashEffectPathName = "";
    internal string SlamEffectPathName = "";
    internal string SpinAttackEffectPathName = "";

    #endregion

    internal bool wasStunnedDuringLastDeath;

    /// <summary>
    /// When set, FirstSpawnPlayer returns before marking hasSpawnedFirstPlayer, so SpawnPlayer
    /// keeps returning null.
    /// </summary>
    internal bool disableInitialSpawn;

    /// <summary>
    /// Raised by OnCollectedStatPip; in battle royale it drives abilityLevel, and it is shown on
    /// the stats bar.
    /// </summary>
    internal int statPipsCollected;

    /// <summary>
    /// Count of completed initialisation stages. OnInitialisationStageCompleted tests it before
    /// incrementing, so the third stage to finish triggers the first spawn.
    /// </summary>
    int readyToInitialise = 0;
    /// <summary>
    /// Stored by OnSpawnPointSet together with spawnPos.
    /// </summary>
    internal byte spawnPosIndex;
    /// <summary>
    /// Null until the first OnSpawnPointSet, which makes that first call count as an initialisation
    /// stage. FirstSpawnPlayer and ResetState read .Value, which throws InvalidOperationException
    /// while it is null.
    /// </summary>
    internal Vector3? spawnPos = null;

    // A reference to the Player during a match.
    internal Player controlledPlayer;

    /// <summary>
    /// Uses left on currentPickup: TryPickupItem sets it from the pickup stats table,
    /// DecrementPickupCharges counts it down, and ClearPickup zeroes it.
    /// </summary>
    internal int pickupCharges = 0;

    /// <summary>
    /// Zeroed by ResetFromPregameFinishedAll.
    /// </summary>
    internal int npcsEaten = 0;

    internal int eloRating;
    internal int rankedGamesPlayed;
    /// <summary>
    /// Read from the player profile in SetEquip for non-bots, sent through RpcSetEquip, and stored
    /// there.
    /// </summary>
    internal int profileLevel;

    // USED FOR ABILITY/EQUIPMENT EFFECTS SYSTEM - DO NOT DELETE!!!
    internal bool JumpAttackSkillEffectSwitch;
    /// <summary>
    /// When a switch is on, the matching skin effect is used in place of the default clone; for
    /// example, PlayAttackPFX checks Attack2EffectSwitch for attacks 2 and 3 and
    /// JumpAttackSkillEffectSwitch for attack 4.
    /// </summary>
    internal bool Attack2EffectSwitch;
    internal bool HookLaunchSkillEffectSwitch;
    internal bool DashSkillEffectSwitch;
    internal bool SlamSkillEffectSwitch;
    internal bool SpinAttackSkillEffectSwitch;


    /// <summary>
    /// Two health lerp speeds from DefaultVariables in a fixed order. OnCollectedStatPip sends the
    /// index of the stats bar's current speed in this array, so the order is part of that message.
    /// </summary>
    internal float[] healthGainSpeeds;

    // A reference to to current score
    internal int score = 0;

    // Should we lock our score? (Us, as in the player. After you have died, this is usually invoked... so your score wont' be overwriten when you die!)
    internal bool lockScore = false;

    // A reference to the players current level
    public int level { get; private set; }

    /// <summary>
    /// In battle royale it is pips collected plus one, capped at the max player level; for example,
    /// 2 pips with a cap of 10 gives 3, and 12 pips gives 10.
    /// </summary>
    public int abilityLevel  // Used for ability upgrades, defaults to level 
    {
        get
        {
            if (GameModeManager.instance.inBattleRoyale)
            {
                return Mathf.Min(statPipsCollected + 1, dalratra.Singleton<PlayerStats>.Instance.GetMaxPlayerLevel());
            }
            else
            {
                return level;
            }
        }
    }

    // a reference to the controlled players XP
    public int xp { get; private set; }
    // Determine the max level reachable in each game mode. 
    private int maxLevel
    {
        // The TEAM_5V5 cap depends on whether the flag effect is active at the moment of reading,
        // so SetLevel and RpcSetXP clamp against whichever cap holds at their call; the flag's
        // level (10 by default) applies only while the flag effect is shown.
        get
        {
            if (GameModeManager.instance.inTEAM_5V5)
            {
                if (flagHeldPFX.gameObject.activeSelf && GameModeManager.instance.teamsEnabled)
                    return team5v5getMagicBlobLevel;
                else
                    return team5v5MaxLevel;
            }
            return dalratra.Singleton<PlayerStats>.Instance.GetMaxPlayerLevel();
        }
    }
    // A reference to the players kills
    public int kills { get; private set; }

    // A reference to the players kills this life
    public int killsThisLife { get; private set; }

    // A reference to the players deaths
    public int deaths { get; private set; }

    internal Controller myKiller;

    // ABILITIES AND SKILLS AND RUNES
    internal Warrior.Ability.EAbilityType ability1;
    /// <summary>
    /// Set by SetAbilities from a byte; GetAbilityMetaLevelModifier checks ability1 before this, so
    /// if both hold the same type, ability1's meta level is the one used.
    /// </summary>
    internal Warrior.Ability.EAbilityType ability2;
    internal Vector3 attackChargeDirection;
    /// <summary>
    /// Aim direction for abilities and pickups. UsePickup falls back to the stick or the blob's
    /// facing when it is the zero vector, and GetAbilityOrPickup* ignore it for bots.
    /// </summary>
    internal Vector3 abilityOrPickupChargeDirection;

    /// <summary>
    /// 0 means no meta upgrade; a value n reads upgrades[n - 1] in GetAbilityMetaLevelModifier.
    /// </summary>
    internal int ability1MetaLevel = 0;
    internal int ability2MetaLevel = 0;

    // delayed disable respone
    Coroutine delayedDisableSpike;

    /// <summary>
    /// Rune multipliers hold 0 until SetAbilitiesAndSkillsAndRunes assigns them.
    /// </summary>
    internal float damageRuneMult;
    internal float healthRuneMult;
    internal float moveSpeedRuneMult;
    internal float attackSpeedRuneMult;
    internal float magnetRuneMult;

    /// <summary>
    /// Made once by CreateStatsBar (RpcSetEquip checks it first) and destroyed in OnDestroy;
    /// several methods null-check it because the first equipment message may not have arrived yet.
    /// </summary>
    public StatsBar statsBar { get; private set; }

    /// <summary>
    /// Starts at 1 in Awake, is reset to 1 by ResetFromPregameFinishedAll, and changes only through
    /// SetUsingAbilitySpeedMult.
    /// </summary>
    public float usingAbilitySpeedMult { get; private set; }

    /// <summary>
    /// Lets only one emote show at a time: RpcAddEmote sets it, and DelayedRemoveEmote clears it
    /// after destroying the emote.
    /// </summary>
    internal bool isPlayingEmote;

    /// <summary>
    /// Starting anchor for an emote's screen position, replaced by the blob's position when a blob
    /// exists.
    /// </summary>
    internal Vector3 deathPos;
    /// <summary>
    /// Set by FirstSpawnPlayer; SpawnPlayer returns null while it is false, and
    /// ResetFromPregameFinishedOwningPlayer respawns only once it is true.
    /// </summary>
    internal bool hasSpawnedFirstPlayer;

    /// <summary>
    /// Stays -1 until RpcOnDeath runs in battle royale.
    /// </summary>
    internal int battleRoyalePlacement = -1;

    /// <summary>
    /// The single held pickup; TryPickupItem refuses a second one until ClearPickup runs.
    /// </summary>
    public Pickup currentPickup { get; private set; }

    /// <summary>
    /// Fetched from the same GameObject in Awake; SpawnPlayer, ResetState, SetAbilities and
    /// CancelAbility use it.
    /// </summary>
    public Warrior.Ability.AbilityComponent abilityComponent { get; private set; }

    /// <summary>
    /// Unity calls this once per object before Start. Registration must come first, because the id
    /// search below scans instances. Later code reads team, level, currentStats and the effect
    /// clones, so they are all set here.
    /// </summary>
    protected virtual void Awake()
    {
        if (instances == null)
        {
            instances = new List<Controller>();
        }

        instances.Add(this);
        // The id is the lowest 1-based value not held by another instance, so ids stay unique
        // when instances are removed on destroy and others join later.
        int newPlayerId = 1;
        // Example: with ids 1, 2 and 4 taken, ids 1 and 2 are found, 3 returns null, and this
        // controller gets 3.
        while (GetControllerFromIndex(newPlayerId) != null)
        {
            newPlayerId++;
        }
        PlayerId = newPlayerId;

        if (GameModeManager.instance.teamsEnabled)
        {
            // The integer overload of Random.Range excludes its upper bound, so this yields 0 or 1
            // without regard to team sizes.
            team = UnityEngine.Random.Range(0, 2);
        }
        else
        {
            team = -1; // No team
        }
      
        usingAbilitySpeedMult = 1f;
        pickupSpeedMult = 1f;
        // Battle royale starts at the max player level with XP equal to that level's threshold;
        // elsewhere play starts at level 1 with XP 0.
        if (GameModeManager.instance.inBattleRoyale)
        {
            level = dalratra.Singleton<PlayerStats>.Instance.GetMaxPlayerLevel();
            xp = dalratra.Singleton<PlayerStats>.Instance.GetPlayerStats(level).xp;
        }
        else
        {
            level = 1;
        }
        if (isBot)
        {
            // The cast assumes any controller whose isBot is true is a BotController; any other
            // type throws InvalidCastException here.
            currentStats = dalratra.Singleton<PlayerStats>.Instance.GetBotStats(level, ((BotController)this).stats.playerStatsIndex);
        }
        else
        {
            currentStats = dalratra.Singleton<PlayerStats>.Instance.GetPlayerStats(level);
        }

        if (radiusCheckResults == null)
        {
            radiusCheckResults = new List<LevelManager.IGridItem>();
        }

        // Preallocated so radius checks during play do not resize the list for up to 64 hits.
        radiusCheckResults.Capacity = 64;
        // Both keys must exist in DefaultVariables; element 0 and element 1 are matched by index
        // later.
        healthGainSpeeds = new float[] { dalratra.Singleton<DefaultVariables>.Instance.GetFloat("HealthGainSpeed0"), dalratra.Singleton<DefaultVariables>.Instance.GetFloat("HealthGainSpeed1") };
        // Later calls such as SpawnPlayer and SetAbilities dereference this, so the
        // AbilityComponent must sit on the same GameObject.
        abilityComponent = GetComponent<Warrior.Ability.AbilityComponent>();

        kills = 0;
        deaths = 0;
        killsThisLife = 0;

        // From here, each prefab field is overwritten by a clone with no parent. The clones
        // therefore outlive a destroyed blob and can be moved onto the next one by ReparentPFX,
        // and the prefab reference is no longer reachable through the field.
        levelUpPFX = Instantiate(levelUpPFX, transform.position, transform.rotation, null);
        levelUpPFX.SetActive(false);

        healPFX = Instantiate(healPFX, transform.position, Quaternion.identity, null);
        healPFX.SetActive(false);

        healPickupPFX = Instantiate(healPickupPFX, transform.position, Quaternion.identity, null);
        healPickupPFX.SetActive(false);

        stunPFX = Instantiate(stunPFX, transform.position, Quaternion.identity, null);
        stunPFX.SetActive(false);

        shieldPFX = Instantiate(shieldPFX, transform.position, Quaternion.identity, null);
        shieldPFX.SetActive(false);
        shieldPFXPauseScript = shieldPFX.GetComponent<PFXPauseResume>();

        counterPFX = Instantiate(counterPFX, transform.position, Quaternion.identity, null);
        counterPFX.SetActive(false);

        startFireballPFX = Instantiate(startFireballPFX, transform.position, Quaternion.identity, null);
        startFireballPFX.SetActive(false);

        startHookPFX = Instantiate(startHookPFX, transform.position, Quaternion.identity, null);
        startHookPFX.SetActive(false);

        // The field holds a SlamWarmupDisplay component, so the clone's component is fetched again
        // to keep the field's type.
        slamWarmupPFX = Instantiate(slamWarmupPFX.gameObject, transform.position, Quaternion.identity, null).GetComponent<SlamWarmupDisplay>();
        slamWarmupPFX.gameObject.SetActive(false);

        // Attack effects
        attack1Pfx = Instantiate(attack1Pfx.gameObject, transform.position, Quaternion.identity, null);
        attack1Pfx.SetActive(false);
        attack2Pfx = Instantiate(attack2Pfx.gameObject, transform.position, Quaternion.identity, null);
        attack2Pfx.SetActive(false);
        // Placed half a unit along the controller's forward direction, the same offset ReparentPFX
        // applies when it repositions this effect.
        attack3Pfx = Instantiate(attack3Pfx.gameObject, transform.position + transform.forward * 0.5f, Quaternion.identity, null);
        attack3Pfx.SetActive(false);
        attack4Pfx = Instantiate(attack4Pfx.gameObject, transform.position, Quaternion.identity, null);
        attack4Pfx.SetActive(false);
        counterAttackPfx = Instantiate(counterAttackPfx.gameObject, transform.position, Quaternion.identity, null);
        counterAttackPfx.SetActive(false);

        blockStartPFX = Instantiate(blockStartPFX.gameObject, transform.position, Quaternion.identity, null);
        blockStartPFX.SetActive(false);
        blockPFX = Instantiate(blockPFX.gameObject, transform.position, Quaternion.identity, null);
        blockPFX.SetActive(false);
        // The renderers and Animator of the block clone are cached for block visuals.
        blockPFXRenderer = blockPFX.GetComponentsInChildren<MeshRenderer>();
        blockPFXAnimator = blockPFX.GetComponent<Animator>();

        successfulBlockPFX = Instantiate(successfulBlockPFX.gameObject, transform.position, Quaternion.identity, null);
        successfulBlockPFX.SetActive(false);
        // The clone must carry a GameObjectReference with a set reference, otherwise this line
        // throws.
        successfulBlockRadiusScale = successfulBlockPFX.GetComponent<GameObjectReference>().reference.transform;
        blockBrokenPFX = Instantiate(blockBrokenPFX.gameObject, transform.position, Quaternion.identity, null);
        blockBrokenPFX.SetActive(false);

        novaPFX = Instantiate(novaPFX.gameObject, transform.position, Quaternion.identity, null);
        novaPFX.SetActive(false);
        novaRadiusScale = novaPFX.GetComponent<GameObjectReference>().reference.transform;

        // Unlike the others, this clone keeps spawnPFX as its field and is shown again by
        // ReparentPFX each time effects move onto a new blob.
        spawnPFX = Instantiate(spawnPFX.gameObject, transform.position, Quaternion.identity);
        spawnPFX.gameObject.SetActive(false);
        DestroyAfterPFX destroyAfter = spawnPFX.GetComponent<DestroyAfterPFX>();
        if(destroyAfter)
        {
            Destroy(destroyAfter); // game never stops otherwise
        }

        flagHeldPFX = Instantiate(flagHeldPFX, transform.position, Quaternion.identity, null);
        flagHeldPFX.SetActive(false);
        // The flag clone must have a Flag component; if it does not, Awake throws here, and every
        // clone after this point is left unmade.
        if (flagHeldPFX.GetComponent<Flag>() == null)
        {
            throw new UnityException("Could not find Flag component attached to '" + flagHeldPFX.name + "'");
        }
        else
        {
            // The flag is told which controller owns it.
            flagHeldPFX.GetComponent<Flag>().Init(this);
        }

        preChargePFX = Instantiate(preChargePFX, transform.position, Quaternion.identity, null);
        preChargePFX.SetActive(false);
        // The indicator is cloned but left active.
        abilityIndicator = Instantiate(abilityIndicator, transform.position, transform.rotation, null);

        // Each prefab element is replaced in place by its clone, so the array length is unchanged.
        for (int i = 0; i < chargePFX.Length; i++)
        {
            chargePFX[i] = Instantiate(chargePFX[i], transform.position, Quaternion.identity, null);
            chargePFX[i].SetActive(false);
        }

        // Instantiate with a null parent leaves these impact clones at scene root until
        // ReparentPFX puts them over the blob's head.
        spinHitPFX = Instantiate(spinHitPFX, null);
        spinHitPFX.SetActive(false);

        attackImpactPfx = Instantiate(attackImpactPfx, null);
        attackImpactPfx.SetActive(false);

        counterImpactPfx = Instantiate(counterImpactPfx, null);
        counterImpactPfx.SetActive(false);

        reachAttackImpactPFX = Instantiate(reachAttackImpactPFX, null);
        reachAttackImpactPFX.SetActive(false);

        failedAttackImpactPfx = Instantiate(failedAttackImpactPfx, null);
        failedAttackImpactPfx.SetActive(false);

        blockedAttackImpactPfx = Instantiate(blockedAttackImpactPfx, null);
        blockedAttackImpactPfx.SetActive(false);

        spikeImpactPFX = Instantiate(spikeImpactPFX, null);
        spikeImpactPFX.SetActive(false);
    }

    internal bool movementLocked;

    /// <summary>
    /// Runs after every Awake; for non-bot controllers it tells BotManager a player joined.
    /// </summary>
    protected virtual void Start()
    {
        if (!isBot)
        {
            BotManager.instance.OnPlayerJoined();
        }
    }

    /// <summary>
    /// Loads once: while a clone exists, later calls with another path are ignored. It reads
    /// controlledPlayer's position, so a blob must exist, and the clone goes straight onto that
    /// blob.
    /// </summary>
    public void LoadJumpAttackSkillPFX(string _pfxPath)
    {
        if (JumpAttackSkillPFX == null)
        {
            JumpAttackSkillPFX = Instantiate(Resources.Load(_pfxPath) as GameObject, transform.position, Quaternion.identity, null);
            JumpAttackSkillPFX.SetActive(false);
            JumpAttackSkillPFX.transform.position = controlledPlayer.position;
            ReparentSinglePFX(JumpAttackSkillPFX, controlledPlayer.transform);
        }
    }

    /// <summary>
    /// Both attack 2 and attack 3 skin effects load from the same resource; the second copy sits
    /// half a unit ahead of the blob, matching attack3Pfx. Each is loaded only if still null, so a
    /// later path does not replace them.
    /// </summary>
    public void LoadAttack2EffectPFX(string _pfxPath)
    {
        if (Attack2EffectPFX == null)
        {
            Attack2EffectPFX = Instantiate(Resources.Load(_pfxPath) as GameObject, transform.position, Quaternion.identity, null);
            Attack2EffectPFX.SetActive(false);
            Attack2EffectPFX.transform.position = controlledPlayer.position;
            ReparentSinglePFX(Attack2EffectPFX, controlledPlayer.transform);
        }
        if (Attack3EffectPFX == null)
        {
            Attack3EffectPFX = Instantiate(Resources.Load(_pfxPath) as GameObject, controlledPlayer.position + controlledPlayer.transform.forward * 0.5f, Quaternion.identity, null);
            Attack3EffectPFX.SetActive(false);
            Attack3EffectPFX.transform.position = controlledPlayer.position + controlledPlayer.transform.forward * 0.5f;
            ReparentSinglePFX(Attack3EffectPFX, controlledPlayer.transform);
        }
    }

    /// <summary>
    /// Works like the other loaders, then puts the whole hierarchy on layer 0 in addition to the
    /// root layer ReparentSinglePFX sets.
    /// </summary>
    public void LoadHookLaunchSkillPFX(string _pfxPath)
    {
        if (HookLaunchSkillPFX == null)
        {
            HookLaunchSkillPFX = Instantiate(Resources.Load(_pfxPath) as GameObject, transform.position, Quaternion.identity, null);
            HookLaunchSkillPFX.SetActive(false);
            HookLaunchSkillPFX.transform.position = controlledPlayer.position;
            ReparentSinglePFX(HookLaunchSkillPFX, controlledPlayer.transform);
            Helpers.SetLayerRecursively(HookLaunchSkillPFX, 0);
        }
    }

    /// <summary>
    /// Restores the default fireball name and turns every skin switch off. Dash, Slam and
    /// SpinAttack path names keep their values but go unused while their switches are off.
    /// </summary>
    protected void ResetSkillEffect()
    {
        FireballEffectPathName = "Fireball";
        JumpAttackSkillEffectSwitch = false;
        Attack2EffectSwitch = false;
        HookLaunchSkillEffectSwitch = false;
        DashSkillEffectSwitch = false;
        SlamSkillEffectSwitch = false;
        SpinAttackSkillEffectSwitch = false;
    }

    /// <summary>
    /// NONE means the basic attack: the name comes from the attack table, and the level goes to the
    /// static AttackButton.attackEffectLevel. Any other type reads the skill table and writes the
    /// shared MetaAbilitiesStats entry. The switch then routes the name: Fireball just stores it,
    /// and Hook, JumpAttack and NONE load a clone only if none is loaded yet.
    /// </summary>
    public void TryUseSkillEffect(Warrior.Ability.EAbilityType _type, string _itemID, int _itemEffectLevel)
    {
        string effectName;
        if (_type == Warrior.Ability.EAbilityType.NONE)
        {
            effectName = dalratra.Singleton<SkillEffects>.Instance.GetDicAttackValue(_itemID, _itemEffectLevel);
            AttackButton.attackEffectLevel = _itemEffectLevel;
        }
        else
        {
            effectName = dalratra.Singleton<SkillEffects>.Instance.GetDicSkillValue(_type, _itemID, _itemEffectLevel);
            MetaAbilitiesStats.sortedStats[_type].effectLevel = _itemEffectLevel;
        }

        switch (_type)
        {
            case Warrior.Ability.EAbilityType.Dash:
                DashEffectPathName = effectName;
                DashSkillEffectSwitch = true;
                break;
            case Warrior.Ability.EAbilityType.Fireball:
                FireballEffectPathName = effectName;
                break;
            case Warrior.Ability.EAbilityType.Hook:
                LoadHookLaunchSkillPFX(effectName);
                HookLaunchSkillEffectSwitch = true;
                break;
            case Warrior.Ability.EAbilityType.Slam:
                SlamEffectPathName = effectName;
                SlamSkillEffectSwitch = true;
                break;
            case Warrior.Ability.EAbilityType.SpinAttack:
                SpinAttackEffectPathName = effectName;
                SpinAttackSkillEffectSwitch = true;
                break;
            case Warrior.Ability.EAbilityType.JumpAttack:
                LoadJumpAttackSkillPFX(effectName);
                JumpAttackSkillEffectSwitch = true;
                break;
            case Warrior.Ability.EAbilityType.NONE:
                LoadAttack2EffectPFX(effectName);
                Attack2EffectSwitch = true;
                break;
        }
    }

    /// <summary>
    /// Each ability's skin comes from three item ids, with pack taking priority over weapon and
    /// weapon over colour. The method returns at once when the FX setting (default 1) is anything
    /// but 1.
    /// </summary>
    protected void SetSkillEffect(Warrior.Ability.EAbilityType _type, string _packID, string _weaponID, string _colourID)
    {
        if(PlayfabPrefs.GetInt(StaticStrings.PlayerPrefsKeys.FxEnabled, 1) != 1)
        {
            return;
        }
        int packIndex;
        int weaponIndex;
        int colourIndex;

        if (isBot)
        {
            // Bots get 1 or 2, since the integer Range excludes 3; the same index is used for
            // pack, weapon and colour.
            packIndex = UnityEngine.Random.Range(1, 3);
            weaponIndex = packIndex;
            colourIndex = packIndex;
        }
        else
        {
            // For humans, each index is the saved obtain count for that item id, used as the
            // effect level for the lookups below.
            packIndex = SaveGameBase<SavePlayerObtainEquipeCount>.Instance.GetData(_packID);
            weaponIndex = SaveGameBase<SavePlayerObtainEquipeCount>.Instance.GetData(_weaponID);
            colourIndex = SaveGameBase<SavePlayerObtainEquipeCount>.Instance.GetData(_colourID);
        }

        string effectNameByPack = dalratra.Singleton<SkillEffects>.Instance.GetDicSkillValue(_type, _packID, packIndex);
        string effectNameByWeapon = dalratra.Singleton<SkillEffects>.Instance.GetDicSkillValue(_type, _weaponID, weaponIndex);
        string effectNameByColour = dalratra.Singleton<SkillEffects>.Instance.GetDicSkillValue(_type, _colourID, colourIndex);

        // Only humans write the chosen effect level, because MetaAbilitiesStats.sortedStats is
        // static and shared by every controller. Example: if the pack lookup is empty but the
        // weapon lookup gives a name, the weapon index is stored, and it falls to 0 when all three
        // lookups are empty.
        if (!isBot)
        {
            if (!string.IsNullOrEmpty(effectNameByPack))
            {
                MetaAbilitiesStats.sortedStats[_type].effectLevel = packIndex;
            }
            else if (!string.IsNullOrEmpty(effectNameByWeapon))
            {
                MetaAbilitiesStats.sortedStats[_type].effectLevel = weaponIndex;
            }
            else if (!string.IsNullOrEmpty(effectNameByColour))
            {
                MetaAbilitiesStats.sortedStats[_type].effectLevel = colourIndex;
            }
            else
            {
                MetaAbilitiesStats.sortedStats[_type].effectLevel = 0;
            }

        }

        switch (_type)
        {
            case Warrior.Ability.EAbilityType.Fireball:
                // Change Fireball attack effect
                FireballEffectPathName = !string.IsNullOrEmpty(effectNameByPack) ? effectNameByPack : !string.IsNullOrEmpty(effectNameByWeapon) ? effectNameByWeapon : !string.IsNullOrEmpty(effectNameByColour) ? effectNameByColour : "Fireball";
                break;
            case Warrior.Ability.EAbilityType.Dash:
                // Empty from all three sources turns the skin off; otherwise the first non-empty
                // name, in pack, weapon, colour order, is stored and the skin turned on.
                if (string.IsNullOrEmpty(effectNameByPack) && string.IsNullOrEmpty(effectNameByWeapon) && string.IsNullOrEmpty(effectNameByColour))
                {
                    DashSkillEffectSwitch = false;
                }
                else
                {
                    DashEffectPathName = !string.IsNullOrEmpty(effectNameByPack) ? effectNameByPack : !string.IsNullOrEmpty(effectNameByWeapon) ? effectNameByWeapon : effectNameByColour;
                    DashSkillEffectSwitch = true;
                }
                break;
            case Warrior.Ability.EAbilityType.Hook:
                if (string.IsNullOrEmpty(effectNameByPack) && string.IsNullOrEmpty(effectNameByWeapon) && string.IsNullOrEmpty(effectNameByColour))
                {
                    HookLaunchSkillEffectSwitch = false;
                }
                else
                {
                    string effectName = !string.IsNullOrEmpty(effectNameByPack) ? effectNameByPack : !string.IsNullOrEmpty(effectNameByWeapon) ? effectNameByWeapon : effectNameByColour;
                    LoadHookLaunchSkillPFX(effectName);
                    HookLaunchSkillEffectSwitch = true;
                }
                break;
            case Warrior.Ability.EAbilityType.Slam:
                if(string.IsNullOrEmpty(effectNameByPack) && string.IsNullOrEmpty(effectNameByWeapon) && string.IsNullOrEmpty(effectNameByColour))
                {
                    SlamSkillEffectSwitch = false;
                }
                else
                {
                    SlamEffectPathName = !string.IsNullOrEmpty(effectNameByPack) ? effectNameByPack : !string.IsNullOrEmpty(effectNameByWeapon) ? effectNameByWeapon : effectNameByColour;
                    SlamSkillEffectSwitch = true;
                }
                break;
            case Warrior.Ability.EAbilityType.SpinAttack:
                if(string.IsNullOrEmpty(effectNameByPack) && string.IsNullOrEmpty(effectNameByWeapon) && string.IsNullOrEmpty(effectNameByColour))
                {
                    SpinAttackSkillEffectSwitch = false;
                }
                else
                {
                    SpinAttackEffectPathName = !string.IsNullOrEmpty(effectNameByPack) ? effectNameByPack : !string.IsNullOrEmpty(effectNameByWeapon) ? effectNameByWeapon : effectNameByColour;
                    SpinAttackSkillEffectSwitch = true;
                }
                break;
            case Warrior.Ability.EAbilityType.JumpAttack:
                if (string.IsNullOrEmpty(effectNameByPack) && string.IsNullOrEmpty(effectNameByWeapon)  && string.IsNullOrEmpty(effectNameByColour))
                {
                    JumpAttackSkillEffectSwitch = false;
                }
                else
                {
                    string effectName = !string.IsNullOrEmpty(effectNameByPack) ? effectNameByPack : !string.IsNullOrEmpty(effectNameByWeapon) ? effectNameByWeapon : effectNameByColour;
                    LoadJumpAttackSkillPFX(effectName);
                    JumpAttackSkillEffectSwitch = true;
                }
                break;
        }
        // The basic-attack skin is chosen from the same three ids whatever _type is, so each call
        // to this method re-evaluates the attack skin too.
        string attackEffectNameByPack = dalratra.Singleton<SkillEffects>.Instance.GetDicAttackValue(_packID, packIndex);
        string attackEffectNameByWeapon = dalratra.Singleton<SkillEffects>.Instance.GetDicAttackValue(_weaponID, weaponIndex);
        string attackEffectNameByColour = dalratra.Singleton<SkillEffects>.Instance.GetDicAttackValue(_colourID, colourIndex);
        if (string.IsNullOrEmpty(attackEffectNameByPack) && string.IsNullOrEmpty(attackEffectNameByWeapon) && string.IsNullOrEmpty(attackEffectNameByColour))
        {
            Attack2EffectSwitch = false;
        }
        else
        {
            string effectName =  !string.IsNullOrEmpty(attackEffectNameByPack) ? attackEffectNameByPack : !string.IsNullOrEmpty(attackEffectNameByWeapon) ? attackEffectNameByWeapon : attackEffectNameByColour;
            LoadAttack2EffectPFX(effectName);
            Attack2EffectSwitch = true;
        }
        // For humans, the attack effect level follows the same source that gave the attack skin
        // name, or 0 when none did.
        if (!isBot)
        {
            if (!string.IsNullOrEmpty(attackEffectNameByPack))
            {
                AttackButton.attackEffectLevel = packIndex;
            }
            else if (!string.IsNullOrEmpty(attackEffectNameByWeapon))
            {
                AttackButton.attackEffectLevel = weaponIndex;
            }
            else if (!string.IsNullOrEmpty(attackEffectNameByColour))
            {
                AttackButton.attackEffectLevel = colourIndex;
            }
            else
            {
                AttackButton.attackEffectLevel = 0;
            }
        }
    }

    /// <summary>
    /// Builds the HUD bar from the bot or own-player prefab. SetAsFirstSibling puts it first in the
    /// container, which UI draws first and so behind its siblings. For bots, Init gets whether the
    /// bot shares the local player's team with teams on; for humans it gets null. The cap passed is
    /// maxLevel at this moment, and the bar starts hidden.
    /// </summary>
    public void CreateStatsBar()
    {
        GameObject statsBarInstance = Instantiate(isBot ? HUDManager.instance.statsBarBot : HUDManager.instance.statsBarOwnPlayer, HUDManager.instance.spawnContainer);
        statsBarInstance.transform.SetAsFirstSibling();
        statsBar = statsBarInstance.GetComponent<StatsBar>();
        statsBar.Init(this, isBot ? (bool?)(PlayerController.localInstance && team == PlayerController.localInstance.team && GameModeManager.instance.teamsEnabled) : null, maxLevel);
        statsBar.gameObject.SetActive(false);
    }

    // Used when the player has joined and initialized
    public void FirstSpawnPlayer()
    {
        // Run from OnInitialisationStageCompleted once the third stage arrives.
        if (disableInitialSpawn)
        {
            return;
        }

        hasSpawnedFirstPlayer = true;

        // hasSpawnedFirstPlayer has to be set before this call, because SpawnPlayer returns null
        // while it is false.
        SpawnPlayer(spawnPos.Value);

        if (isBot && GameModeManager.instance.inTutorial)
        {
            // In the tutorial, bots are turned to face the local player, with the vertical part
            // removed so they stay upright.
            controlledPlayer.transform.rotation = Quaternion.LookRotation(Helpers.RemoveYComponent(PlayerController.localInstance.controlledPlayer.position - controlledPlayer.position));
        }

        // Every other Player refreshes its team-based effect colours once this blob is in.
        if (Player.instances != null)
        {
            for (int i = 0; i < Player.instances.Count; i++)
            {
                var plr = Player.instances[i];
                if (plr != controlledPlayer)
                {
                    plr.SetPFXColorBasedOnTeam();
                }
            }
        }
    }


    /// <summary>
    /// Call by Photon implementation so that the spawnpos is called when all players in room set their spawn pos.
    /// </summary>
    /// <param name="a_fixedSpawnPosIndex">the ultimate spawnpos of the player</param>
    /// <param name="spawnPos"></param>
	public void OnSpawnPointSet(byte a_fixedSpawnPosIndex, Vector3 a_spawnPos)
    {
        // Only the first call counts as an initialisation stage; later calls, such as the one
        // after DestroyBlob, just update the stored position and index.
        bool initialSpawnPos = !this.spawnPos.HasValue;

        if (SaveGameManager.showTutorial)
        {
            // The tutorial replaces whatever position was given with a fixed point.
            a_spawnPos = new Vector3(0f, 0f, -14f);
        }

        this.spawnPos = a_spawnPos;
        this.spawnPosIndex = a_fixedSpawnPosIndex;

        if (initialSpawnPos)
        {
            OnInitialisationStageCompleted();
        }
    }

    /// <summary>
    /// Counts the id stage. If this is the second stage to finish, the counter reaches 2 and a
    /// spawn position is requested here, and its callback becomes the third stage.
    /// </summary>
    protected void UniqueIdHasBeenSet()
    {
        OnInitialisationStageCompleted();

        //we only want the call to SpawnPosManager for the player who is instantiating this blob.
        if (readyToInitialise >= 2)
        {
            SpawnPosManager.instance.GetSpawnPosition(this, OnSpawnPointSet);
        }

        if (HUDScoreboard.instance && HUDScoreboard.instance.gameObject.activeSelf)
        {
            //update the scoreboard if the player has joined late.
            HUDScoreboard.instance.OnPlayerJoined(this);
        }
    }
    /// <summary>
    /// Recalculates the outfit of the blob.
    /// </summary>
    /// <param name="a_equipment">The one equipment that the blob is equiped with.</param>
    public void RefreshBlob(Equipment a_equipment)
    {
        // Colour, weapon, hat, face and tail ids index the Global.settings arrays directly, so an
        // out-of-range id throws; a blob must exist.
        equip = a_equipment;
        UnlockableColour col = Global.settings.colours[equip.colour];
        controlledPlayer.artContainer.SwapMaterial(col.innerMaterial, col.outerMaterial);
        controlledPlayer.artContainer.EquipItems(Global.settings.weaponsSingleHanded[equip.weapon], Global.settings.hats[equip.hat], Global.settings.faces[equip.face], Global.settings.tails[equip.tail]);
    }

    /// <summary>
    /// Set the entire equipment of the blob.
    /// </summary>
    /// <param name="a_equip">Outfit of the blob</param>
    /// <param name="a_team">The team. One for the red team, zero for the blue team.</param>
    public void SetEquip(Equipment a_equip, int a_team)
    {
        // Non-bots refresh profileLevel from the saved profile before it is sent; bots send
        // whatever value they hold.
        if (!isBot)
        {
            profileLevel = PlayerProfile.GetStatInt(PlayerProfileStats.Level, 0);
        }

        // Equipment ids are narrowed to short, and the team travels as a bool that is true only
        // for team 1.
        RpcSetEquip((short)a_equip.colour, (short)a_equip.weapon, (short)a_equip.hat, (short)a_equip.face, (short)a_equip.tail, (short)a_equip.podium, (a_team == 1), profileLevel);
    }

    /// <summary>
    /// Counts the equipment stage and requests a spawn position if this was the second stage. It
    /// stores profileLevel after that, and creates the stats bar only if none exists yet.
    /// </summary>
    protected virtual void RpcSetEquip(short a_colour, short a_weapon, short a_hat, short a_face, short a_tail, short a_podium, bool a_team, int a_profileLevel)
    {
        equip = new Equipment(a_colour, a_weapon, a_hat, a_face, a_tail, a_podium);

        OnInitialisationStageCompleted();

        //we only want the call to SpawnPosManager for the player who is instantiating this blob.
        if (readyToInitialise >= 2)
        {
            SpawnPosManager.instance.GetSpawnPosition(this, OnSpawnPointSet);
        }

        profileLevel = a_profileLevel;

        if (!statsBar)
        {
            CreateStatsBar();
        }
    }

    /// <summary>
    /// Called when a given initialisation stage is completed
    /// </summary>
    private void OnInitialisationStageCompleted()
    {
        // Trace: equipment arrives, the check fails and the counter becomes 1; the id arrives, the
        // check fails and it becomes 2, so the spawn request goes out; the spawn point arrives, 2
        // >= 2 triggers FirstSpawnPlayer and the counter becomes 3.
        if (readyToInitialise >= 2) // 2 means that both equipment and spawnpos has been set.
        {
            FirstSpawnPlayer();
        }

        readyToInitialise++;
    }

    /// <summary>
    /// Get the team that has the least amount of players.
    /// </summary>
    /// <param name="a_controllerToIgnore">The controller that is spawning. We don't want it to affect the result.</param>
    /// <returns>The index of the team with the least players.</returns>
    public static int GetTeamWithLeastPlayers(Controller a_controllerToIgnore)
    {
        // Counts each team, leaving out the joining controller and any team below 0. Teams must
        // lie in 0 to NumberOfTeams - 1, or the array indexing throws. On a tie, a human joiner
        // takes the team with more bots and a bot joiner the one with fewer. Example: counts [3,
        // 3] and bots [1, 2] give team 1 to a human and team 0 to a bot. The tie test reads
        // a_controllerToIgnore.isBot, so it must not be null.
        if (!GameModeManager.instance.teamsEnabled)
        {
            return 0;
        }

        int numberOfTeams = dalratra.Singleton<DefaultVariables>.Instance.GetInt("NumberOfTeams");

        int[] playerCountEachTeam = new int[numberOfTeams];
        int[] botCountEachTeam = new int[numberOfTeams];

        // Count the amount of players on each team.
        for (int i = 0; i < instances.Count; i++)
        {
            if (instances[i] != a_controllerToIgnore && instances[i].team >= 0) // If the team is less than zero, the player has not been properly initialized yet.
            {
                playerCountEachTeam[(int)instances[i].team]++;

                if (instances[i].isBot)
                {
                    botCountEachTeam[(int)instances[i].team]++;
                }
            }
        }

        // Find the team with the least amount of people.
        int res = 0;
        for (int i = 1; i < playerCountEachTeam.Length; i++)
        {
            if (playerCountEachTeam[i] < playerCountEachTeam[res])
            {
                res = i;
            }
            else if (playerCountEachTeam[i] == playerCountEachTeam[res])
            {
                if ((botCountEachTeam[i] > botCountEachTeam[res] && !a_controllerToIgnore.isBot) || (botCountEachTeam[i] < botCountEachTeam[res] && a_controllerToIgnore.isBot))
                {
                    res = i;
                }
            }
        }

        return res;
    }

    /// <summary>
    /// Get the team with the most players in it
    /// </summary>
    /// <returns>The team with the most amount of player</returns>
    public static int GetTeamWithMostPlayers()
    {
        // Counts every registered controller with no team filter, so each team must be a valid
        // index. Ties go to the team with more bots. Example: counts [4, 4] and bots [0, 2] return
        // 1.
        if (!GameModeManager.instance.teamsEnabled)
        {
            return 0;
        }

        int numberOfTeams = dalratra.Singleton<DefaultVariables>.Instance.GetInt("NumberOfTeams");

        int[] playerCountEachTeam = new int[numberOfTeams];
        int[] botCountEachTeam = new int[numberOfTeams];

        // Count the players in the teams.
        for (int i = 0; i < instances.Count; i++)
        {
            playerCountEachTeam[(int)instances[i].team]++;

            if (instances[i].isBot)
            {
                botCountEachTeam[(int)instances[i].team]++;
            }
        }

        // Find the team with the most players.
        int biggestTeam = 0;
        for (int i = 1; i < playerCountEachTeam.Length; i++)
        {
            if (playerCountEachTeam[i] > playerCountEachTeam[biggestTeam])
            {
                biggestTeam = i;
            }
            else if (playerCountEachTeam[i] == playerCountEachTeam[biggestTeam])
            {
                if (botCountEachTeam[i] > botCountEachTeam[biggestTeam])
                {
                    biggestTeam = i;
                }
            }
        }

        return biggestTeam;
    }

    /// <summary>
    /// Once the room holds the mode's minimum player count, returns the team opposite the local
    /// player's (1 - t gives 0 to 1 and 1 to 0); before that, returns the local player's team.
    /// PlayerController.localInstance must be set.
    /// </summary>
    public static int GetTeamWithBossPlayers(Controller a_controllerToIgnore)
    {
        if (!GameModeManager.instance.teamsEnabled)
        {
            return 0;
        }

        int minPlayersPerRoomInBossChallenge = PhotonNetworkManager.instance.playersPerModeSorted[GameModeManager.instance.gameMode].minPlayersPerRoom;
        if (instances.Count >= minPlayersPerRoomInBossChallenge)
        {
            return Mathf.Abs(1 - PlayerController.localInstance.team);
        }
        else
        {
            return PlayerController.localInstance.team;
        }
    }

    /// <summary>
    /// Copies synced values straight into the fields. Unlike SetLevel, it reloads neither
    /// currentStats nor the stats bar.
    /// </summary>
    protected virtual void RpcSendStateToNewController(int a_xp, byte a_level, float a_timeAlive, float a_pickupSpeedMult, int a_score)
    {
        xp = a_xp;
        level = a_level;
        timeAlive = a_timeAlive;
        pickupSpeedMult = a_pickupSpeedMult;
        score = a_score;
    }

    /// <summary>
    /// timeAlive keeps growing whatever isDead says; ResetStateAll is what zeroes it.
    /// </summary>
    protected virtual void Update()
    {
        timeAlive += Time.deltaTime;

        if (isInScoreboard)
        {
            timeInScoreboard += Time.deltaTime;
        }
    }

    /// <summary>
    /// Instantiates the controlled player.
    /// </summary>
    /// <param name="a_position">Position to spawn the players blob</param>
    public virtual Player SpawnPlayer(Vector3 a_position)
    {
        // Returns null before the first spawn and during pre-game phases. Otherwise it
        // instantiates the "Player" or "Player_Bot" resource and passes PlayerId to the new
        // object. The returned value is the controlledPlayer field, which this method does not
        // itself assign.
        if (!hasSpawnedFirstPlayer)
        {
            return null;
        }

        if (PhotonGameController.instance.isClientWaitingForTime || PhotonGameController.instance.isInPreGame || PhotonGameController.instance.isInPreGameAlmostEnded)
        {
            return null;
        }
        Instantiate(Resources.Load<Player>(isBot ? "Player_Bot" : "Player"), a_position, Quaternion.identity).InitWithControllerID(PlayerId);

        // ugly as helll, but works (kinda) :D
        abilityComponent.ResetState();

        return controlledPlayer;
    }

    // ABILITIES AND SKILLS AND RUNES
    public void PlayAttackPFX(int a_attackNumber)
    {
        // Turning an effect off and on again restarts it even if it is still playing. Numbers 1 to
        // 4 are handled and others do nothing. When a switch is on, its skin object must already
        // be loaded or this throws.
        switch (a_attackNumber)
        {
            case 1:
                attack1Pfx.SetActive(false);
                attack1Pfx.SetActive(true);
                break;
            case 2:
                if (Attack2EffectSwitch)
                {
                    Attack2EffectPFX.SetActive(false);
                    Attack2EffectPFX.SetActive(true);
                }
                else
                {
                    attack2Pfx.SetActive(false);
                    attack2Pfx.SetActive(true);
                }
                break;
            case 3:
                if (Attack2EffectSwitch)
                {
                    Attack3EffectPFX.SetActive(false);
                    Attack3EffectPFX.SetActive(true);
                }
                else
                {
                    attack3Pfx.SetActive(false);
                    attack3Pfx.SetActive(true);
                }
                break;
            case 4:
                if (JumpAttackSkillEffectSwitch)
                {
                    JumpAttackSkillPFX.SetActive(false);
                    JumpAttackSkillPFX.SetActive(true);
                }
                else
                {
                    attack4Pfx.SetActive(false);
                    attack4Pfx.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Moves all the PFX to the parent of the controlled player when the player the controller is controlling.
    /// </summary>
    /// <param name="a_toPlayer">TRUE if we will move the PFX's to the controlled player. FALSE if we will move them to the slot container in PlayerController.</param>
    public void ReparentPFX(bool a_toPlayer)
    {
        // With true, every effect is first placed at the blob's position, or at its above-head
        // anchor for impacts, then attached, and the spawn effect is shown. With false, every
        // effect is detached to scene root, and ReparentSinglePFX hides it.
        Transform parent = a_toPlayer ? controlledPlayer.transform : null;

        if (a_toPlayer)
        {
            // Set the positions of all the PFX's. Reparent will automatically update by its self, since they will be moved to their new parent's local space.
            Vector3 pos = controlledPlayer.position;
            // Impact effects use the above-head anchor; all others use the blob's position.
            Vector3 pos_overHead = controlledPlayer.aboveHeadPFXParent.position;

            levelUpPFX.transform.position = pos;
            healPFX.transform.position = pos;
            healPickupPFX.transform.position = pos;
            shieldPFX.transform.position = pos;
      
            counterPFX.transform.position = pos;
            startFireballPFX.transform.position = pos;
            startHookPFX.transform.position = pos;
            slamWarmupPFX.transform.position = pos;
            flagHeldPFX.transform.position = pos;
            preChargePFX.transform.position = pos;

            stunPFX.transform.position = pos;

            attack1Pfx.transform.position = pos;
            attack2Pfx.transform.position = pos;
            // The attack 3 effects sit half a unit along this controller's forward direction, the
            // same offset used in Awake and LoadAttack2EffectPFX.
            attack3Pfx.transform.position = pos + transform.forward * 0.5f;
            attack4Pfx.transform.position = pos;
            counterAttackPfx.transform.position = pos;

            blockPFX.transform.position = pos;
            blockStartPFX.transform.position = pos;
            successfulBlockPFX.transform.position = pos;
            blockBrokenPFX.transform.position = pos;

            novaPFX.transform.position = pos;

            if(JumpAttackSkillPFX != null)
                JumpAttackSkillPFX.transform.position = pos;
            if (Attack2EffectPFX != null)
                Attack2EffectPFX.transform.position = pos;
            if (Attack3EffectPFX != null)
                Attack3EffectPFX.transform.position = pos + transform.forward * 0.5f;
            if (HookLaunchSkillPFX != null)
                HookLaunchSkillPFX.transform.position = pos;

            abilityIndicator.transform.position = pos;

            for (int i = 0; i < chargePFX.Length; i++)
            {
                chargePFX[i].transform.position = pos;
            }

            spinHitPFX.transform.position = pos_overHead;
            attackImpactPfx.transform.position = pos_overHead;
            blockedAttackImpactPfx.transform.position = pos_overHead;
            counterImpactPfx.transform.position = pos_overHead;
            reachAttackImpactPFX.transform.position = pos_overHead;
            failedAttackImpactPfx.transform.position = pos_overHead;
            spikeImpactPFX.transform.position = pos_overHead;

            spawnPFX.transform.position = pos;
			// Showing the spawn clone here plays it each time effects move onto a new blob.
			spawnPFX.SetActive(true);
        }

        // Reparent the PFX's.
        ReparentSinglePFX(levelUpPFX, parent);
        ReparentSinglePFX(healPFX, parent);
        ReparentSinglePFX(healPickupPFX, parent);
        ReparentSinglePFX(shieldPFX, parent);
       
        ReparentSinglePFX(counterPFX, parent);
        ReparentSinglePFX(startFireballPFX, parent);
        ReparentSinglePFX(startHookPFX, parent);
        ReparentSinglePFX(slamWarmupPFX.gameObject, parent);
        ReparentSinglePFX(flagHeldPFX, parent);
        ReparentSinglePFX(preChargePFX, parent);

        ReparentSinglePFX(stunPFX, parent);

        ReparentSinglePFX(attack1Pfx, parent);
        ReparentSinglePFX(attack2Pfx, parent);
        ReparentSinglePFX(attack3Pfx, parent);
        ReparentSinglePFX(attack4Pfx, parent);
        ReparentSinglePFX(counterAttackPfx, parent);

        ReparentSinglePFX(blockPFX, parent);
        ReparentSinglePFX(blockStartPFX, parent);
        ReparentSinglePFX(successfulBlockPFX, parent);
        ReparentSinglePFX(blockBrokenPFX, parent);

        ReparentSinglePFX(novaPFX, parent);

        ReparentSinglePFX(abilityIndicator.gameObject, parent);
        if (JumpAttackSkillPFX != null)
            ReparentSinglePFX(JumpAttackSkillPFX, parent);
        if (Attack2EffectPFX != null)
            ReparentSinglePFX(Attack2EffectPFX, parent);
        if (Attack3EffectPFX != null)
            ReparentSinglePFX(Attack3EffectPFX, parent);
        if (HookLaunchSkillPFX != null)
            ReparentSinglePFX(HookLaunchSkillPFX, parent);

        for (int i = 0; i < chargePFX.Length; i++)
        {
            ReparentSinglePFX(chargePFX[i], parent);
        }

        // The impact group uses the above-head anchor as its parent when attaching, and null when
        // detaching.
        if (a_toPlayer)
        {
            parent = controlledPlayer.aboveHeadPFXParent;
        }

        ReparentSinglePFX(spinHitPFX, parent);
        ReparentSinglePFX(attackImpactPfx, parent);
        ReparentSinglePFX(counterImpactPfx, parent);
        ReparentSinglePFX(reachAttackImpactPFX, parent);
        ReparentSinglePFX(failedAttackImpactPfx, parent);
        ReparentSinglePFX(blockedAttackImpactPfx, parent);
        ReparentSinglePFX(spikeImpactPFX, parent);
    }

    /// <summary>
    /// Reparents a given PFX.
    /// </summary>
    /// <param name="a_pfx">Which PFX to reparent.</param>
    /// <param name="a_parent">What is the parent that the PFX should take.</param>
    private void ReparentSinglePFX(GameObject a_pfx, Transform a_parent)
    {
        // Detaching also hides the effect. SetParent keeps the world position, the saved local
        // scale is restored so the new parent's scale does not resize it, and the local rotation
        // is zeroed. Only the root object moves to layer 0, and only when attached.
        if(a_parent == null)
        {
            a_pfx.SetActive(false);
        }

        Vector3 orgScale = a_pfx.transform.localScale;
        a_pfx.transform.SetParent(a_parent, true);
        a_pfx.transform.localScale = orgScale;
        a_pfx.transform.localRotation = Quaternion.identity;

        if (a_parent != null)
        {
            a_pfx.layer = 0;
        }
    }

    /// <summary>
    /// Puts the whole hierarchy of a subset of effects back on layer 0; the hook skin effect is
    /// included only once loaded.
    /// </summary>
    public void ResetPFXLayersForBush()
    {
        Helpers.SetLayerRecursively(healPFX, 0);
        Helpers.SetLayerRecursively(shieldPFX, 0);
     
        Helpers.SetLayerRecursively(counterPFX, 0);
        Helpers.SetLayerRecursively(startFireballPFX, 0);
        Helpers.SetLayerRecursively(startHookPFX, 0);
        Helpers.SetLayerRecursively(slamWarmupPFX.gameObject, 0);
        Helpers.SetLayerRecursively(flagHeldPFX, 0);

        if (HookLaunchSkillPFX != null)
        {
            Helpers.SetLayerRecursively(HookLaunchSkillPFX, 0);
        }
    }

    /// <summary>
    /// Linear scan by PlayerId; returns null when no controller holds the id, which Awake relies on
    /// to find a free id.
    /// </summary>
    public static Controller GetControllerFromIndex(int a_playerIndex)
    {
        for (int i = 0; i < instances.Count; i++)
        {
            if (instances[i].PlayerId == a_playerIndex)
            {
                return instances[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Besides setting each controller's flag, it toggles input on the local player's blob when
    /// that blob exists.
    /// </summary>
    public static void SetAllPlayersMovementLocked(bool a_locked)
    {
        if(instances == null)  // Nothing to do here, given this code may be called before the first player instance spawned, e.g. in the tutorial.
        {
            return;
        }

        for (int i = 0; i < instances.Count; i++)
        {
            instances[i].SetMovementLocked(a_locked);
        }

        if (PlayerController.localInstance != null && PlayerController.localInstance.controlledPlayer != null)
        {
            PlayerController.localInstance.controlledPlayer.inputAllowed = !a_locked;
        }
    }

    /// <summary>
    /// The this check is Unity's destroyed-object test. Outside the ready-for-fight phase, it also
    /// records a death (subject to the invincibility check in OnDeath) and requests a new spawn
    /// position. That request now only updates spawnPos, because the value is no longer null.
    /// </summary>
    public void DestroyBlob()
    {
        if (this) //return if gameObject is destroyed
        {
            Destroy(controlledPlayer.gameObject);
            controlledPlayer = null;

            if (!PhotonGameController.instance.isReadyForFight)
            {
                OnDeath();
                SpawnPosManager.instance.GetSpawnPosition(this, OnSpawnPointSet);
            }
        }
    }

    /// <summary>
    /// Spawns again at the stored position, ends any running ability, raises highestLevel from 0 to
    /// 1, and drops the held pickup. spawnPos must already be set.
    /// </summary>
    public virtual void ResetState()
    {
        SpawnPlayer(spawnPos.Value);
        isInScoreboard = false;

        //some important variables that need to be reset to.
        pickupSpeedMult = 1;

        if (abilityComponent.currentAbility)
        {
            abilityComponent.currentAbility.EndAbility(false);
        }

        if (highestLevel == 0)
            highestLevel = 1;

        ClearPickup();
    }

    /// <summary>
    /// Clears per-life state. In TEAM_5V5 it sets level 1 and its stats directly, without SetLevel
    /// or OnLevelChanged, then zeroes XP with the bar snapped.
    /// </summary>
    public void ResetStateAll()
    {
        timeAlive = 0;
        isDead = false;
        canBlock = true;
        killsThisLife = 0;

        // The immunity icon shows everywhere except tutorial steps before the gameplay step.
        if (!GameModeManager.instance.inTutorial || (TutorialManager.instance && TutorialManager.instance.step is TutorialStep_Gameplay))
        {
            StartCoroutine(HandleSpawnInvincibilityStatsBarIcon());
        }

        if (GameModeManager.instance.inTEAM_5V5)
        {
            level = 1;
            currentStats = dalratra.Singleton<PlayerStats>.Instance.GetPlayerStats(level);
            RpcSetXP(0, true);
        }
    }

    /// <summary>
    /// Waits one frame before using the stats bar, then shows the immune icon for the invincibility
    /// time and removes it afterwards. Without a bar it stops early. As a coroutine on this object,
    /// it stops if the object is disabled or destroyed.
    /// </summary>
    private IEnumerator HandleSpawnInvincibilityStatsBarIcon()
    {
		yield return null;

		if (statsBar) 
		{
			statsBar.OnStatusEffectStart (StatsBar.StatusEffectTypes.Immune, currentStats.spawnInvincibilityTime);
		} 
		else 
		{
			yield break;
		}

        yield return new WaitForSeconds(currentStats.spawnInvincibilityTime);

        statsBar.OnStatusEffectEnd(StatsBar.StatusEffectTypes.Immune);
    }

    //called when the race is set to true, and before the game show a message by the player telling the player the blob is now hot.
    public virtual void ResetFromPregameFinishedOwningPlayer()
    {
        // Removes any live blob first, which outside the fight phase may record a death, then asks
        // the HUD (humans) or RespawnManager (bots) to respawn. The respawn happens only if not
        // yet fight-ready and the first spawn has happened.
        if (controlledPlayer)
        {
            DestroyBlob();
        }

        if (!PhotonGameController.instance.isReadyForFight && hasSpawnedFirstPlayer)
        {
            if (!isBot)
            {
                HUDManager.instance.Respawn();
            }
            else
            {
                RespawnManager.instance.Respawn(this);
            }
        }
    }

    /// <summary>
    /// Resets match counters and score; level, XP and pickup are left as they are.
    /// </summary>
    public virtual void ResetFromPregameFinishedAll()
    {
        highestLevel = 1;
        isInScoreboard = false;
        timeInScoreboard = 0;
        npcsEaten = 0;
        usingAbilitySpeedMult = 1;
        score = 0;
        kills = 0;
        deaths = 0;
        killsThisLife = 0;
    }

    /// <summary>
    /// With teams on, anyone on the local player's team counts as friendly; without teams, only the
    /// local controller itself does. PlayerController.localInstance must be set.
    /// </summary>
    public bool IsFriendlyToLocalPlayer()
    {
        if (GameModeManager.instance.teamsEnabled)
        {
            return team == PlayerController.localInstance.team;
        }
        else
        {
            return this == PlayerController.localInstance;
        }
    }

    /// <summary>
    /// Both counters rise before the medal and kill-streak notices, so those see the updated
    /// counts.
    /// </summary>
    public virtual void OnKill(Controller a_killedPlayer, Player.DamageTypes a_damageType, byte a_killerLevel)
    {
        killsThisLife++;
        kills++;

        MedalsManager.instance.OnAnyPlayerKill(this);
        HUDManager.instance.teamFeed.ShowPlayerKillStreak(this);
    }

    /// <summary>
    /// Ignored while invincible. The isDead guard makes repeated calls count one death, because
    /// RpcOnDeath increments deaths.
    /// </summary>
    public virtual void OnDeath()
    {
        if (IsInvincible())
        {
            return;
        }

        if (!isDead)
        {
            isDead = true;

            RpcOnDeath();
        }
    }

    /// <summary>
    /// Leaves instances here, so the id becomes free for a later Awake. It then destroys the stats
    /// bar and every effect clone, and releases the spawn position stored under PlayerId.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (HUDScoreboard.instance != null)
        {
            HUDScoreboard.instance.OnPlayerLeft(this);
        }

        if (instances != null && instances.Contains(this))
        {
            instances.Remove(this);
        }

        if (PhotonGameController.instance && PhotonGameController.instance.isInPreGame)
        {
            PregameDisplayUI.instance.UpdatePlayerCountText();
        }

        if (statsBar)
        {
            Destroy(statsBar.gameObject);
        }

        Destroy(levelUpPFX);
        Destroy(stunPFX);
        Destroy(healPFX);
        Destroy(healPickupPFX);
        Destroy(shieldPFX);
      
        Destroy(spinHitPFX);
        // Guarded because reading gameObject from a destroyed component throws.
        if(slamWarmupPFX)
            Destroy(slamWarmupPFX.gameObject);
        Destroy(flagHeldPFX);
        Destroy(preChargePFX);

        Destroy(attack1Pfx);
        Destroy(attack2Pfx);
        Destroy(attack3Pfx);
        Destroy(attack4Pfx);
        Destroy(counterAttackPfx);
        Destroy(blockStartPFX);
        Destroy(blockPFX);
        Destroy(successfulBlockPFX);
        Destroy(blockBrokenPFX);

        Destroy(novaPFX);

        for (int i = 0; i < chargePFX.Length; i++)
        {
            Destroy(chargePFX[i]);
        }
        Destroy(counterPFX);
        Destroy(reachAttackImpactPFX);
        Destroy(spikeImpactPFX);
        Destroy(attackImpactPfx);
        Destroy(counterImpactPfx);
        Destroy(failedAttackImpactPfx);
        Destroy(blockedAttackImpactPfx);
        Destroy(startFireballPFX);
        Destroy(startHookPFX);
		Destroy(spawnPFX);
        Destroy(abilityIndicator);
        Destroy(JumpAttackSkillPFX);
        Destroy(Attack2EffectPFX);
        Destroy(Attack3EffectPFX);
        Destroy(HookLaunchSkillPFX);

        if (SpawnPosManager.instance)
        {
            SpawnPosManager.instance.FreeSpawnPosition(PlayerId);
        }
    }

    /// <summary>
    /// Ignored without a blob. While the blob is immune to disables from others, only the blob
    /// itself as source may change the value.
    /// </summary>
    public void SetUsingAbilitySpeedMult(Player a_changeSource, float a_speedMult)
    {
        if (!controlledPlayer || (controlledPlayer.immuneToDisablesFromOthers && a_changeSource != controlledPlayer))
            return;

        usingAbilitySpeedMult = a_speedMult;
    }

    /// <summary>
    /// INFINITI sets the mode's lock level, and the other three listed modes set level 1, each
    /// resetting XP and health. Unlisted modes change nothing, and a blob must exist.
    /// </summary>
    public void ResetPropForMode(GameModeManager.GameMode _mode)
    {
        switch (_mode)
        {
            case GameModeManager.GameMode.INFINITI:
                SetLevel(dalratra.Singleton<InfinitiModeStats>.Instance.GetDataForKey(InfinitiModeStats.Row.Player).lockLevel, true);
                controlledPlayer.ReSetHealth();
                break;
            case GameModeManager.GameMode.FREE_FOR_ALL:
                SetLevel(1, true);
                controlledPlayer.ReSetHealth();
                break;
            case GameModeManager.GameMode.TEAM_5V5:
                SetLevel(1, true);
                controlledPlayer.ReSetHealth();
                break;
            case GameModeManager.GameMode.CHALLENGE_BOSS:
                SetLevel(1, true);
                controlledPlayer.ReSetHealth();
                break;
        }
    }

    /// <summary>
    /// Clamps the level to maxLevel, then swaps currentStats. The blob's health percent is read
    /// before the swap so OnLevelChanged can carry it across. Example: cap 5, request 7 gives 5 and
    /// fires the max-level reward task for a non-bot. Passing a_keepHealthPercent false sends zeros
    /// instead.
    /// </summary>
    public virtual void SetLevel(int a_newLevel, bool a_resetXPAmount, bool a_keepHealthPercent = true)
    {
        if (a_newLevel > maxLevel)
        {
            a_newLevel = maxLevel;
        }

        // Fires on every call that lands on the cap, including calls made while already there.
        if (a_newLevel >= maxLevel && isMe)
        {
            RewardTaskManager.Instance.OnRewardTaskComplete(RewardTaskDetails.TaskType.BattleMaxLevel);
        }

        if (!isBot && !GameModeManager.instance.inTutorial)
        {
            AchievementManager.OnLevelIncreasedInGame(a_newLevel);
        }

        // upgraded is false for the same or a lower level, so OnLevelChanged can tell a level-up
        // from a reset.
        bool upgraded = a_newLevel > this.level;
        this.level = a_newLevel;

        float healthPercent = 0;
        float healthPercentForNewLevel = 0;
        if (controlledPlayer != null && a_keepHealthPercent)
        {
            healthPercent = controlledPlayer.GetHealthPercentForLevelChange(out healthPercentForNewLevel);
        }

        if (isBot)
        {
            currentStats = dalratra.Singleton<PlayerStats>.Instance.GetBotStats(level, ((BotController)this).stats.playerStatsIndex);
        }
        else
        {
            currentStats = dalratra.Singleton<PlayerStats>.Instance.GetPlayerStats(level);
        }

        if (controlledPlayer != null)
        {
            controlledPlayer.OnLevelChanged(upgraded, healthPercent, healthPercentForNewLevel);
        }

        if (a_resetXPAmount)
        {
            RpcSetXP(0, true);
        }
    }

    /// <summary>
    /// How much XP the controller has. 0 is no xp, and controlledPlayer.GetXPToNextLevel() -1 is max xp.
    /// </summary>
    /// <param name="a_newXP">New XP amount</param>
    public void SetXP(int a_newXP)
    {
        RpcSetXP(a_newXP);
    }

    /// <summary>
    /// Ignored in end, pre-game and countdown phases and once lockScore is set. The byte argument
    /// limits one addition to 0 to 255.
    /// </summary>
    public virtual void AddScore(byte a_scoreToAdd)
    {
        // We don't want to increment the local clients score when the game is overognaiot.
        if (PhotonGameController.instance.isGameEnded || PhotonGameController.instance.isInPreGame || PhotonGameController.instance.isInPreGameAlmostEnded || PhotonGameController.instance.isInGameStartCountdown)
        {
            return;
        }

        if (lockScore)
            return;

        score += a_scoreToAdd;

        if (HUDScoreboard.instance)
        {
            HUDScoreboard.instance.OnScoreAdded(this, a_scoreToAdd);
        }

        if (!isBot)
        {
            if (controlledPlayer)
                EventTextManager.instance.SpawnText(EventTextType.SCORE_GAIN, a_scoreToAdd, controlledPlayer.transform, true);
        }
    }

    /// <summary>
    /// Example: ability1MetaLevel 2 reads upgrades[1]. Level 0 returns 0, and a type matching
    /// neither equipped ability throws.
    /// </summary>
    public float GetAbilityMetaLevelModifier(Warrior.Ability.EAbilityType a_abilityType)
    {
        if (ability1 == a_abilityType)
        {
            if (ability1MetaLevel == 0)
            {
                return 0;
            }

            return MetaAbilitiesStats.sortedStats[a_abilityType].upgrades[ability1MetaLevel - 1];
        }
        else if (ability2 == a_abilityType)
        {
            if (ability2MetaLevel == 0)
            {
                return 0;
            }

            return MetaAbilitiesStats.sortedStats[a_abilityType].upgrades[ability2MetaLevel - 1];
        }
        else
        {
            throw new UnityException("Invalid ability type for getting ability meta level modifier!");
        }
    }

    /// <summary>
    /// Only the flag is stored here; subclasses may override to do more.
    /// </summary>
    public virtual void SetMovementLocked(bool a_locked)
    {
        movementLocked = a_locked;
    }

    //BLOCKING
    public void StartBlocking()
    {
        // These three blocking calls do nothing when no blob exists.
        if (!controlledPlayer) return;
        controlledPlayer.SetBlockState(Player.BlockState.Blocking);
    }

    public void StopBlocking()
    {
        if (!controlledPlayer) return;
        controlledPlayer.stopBlock();
    }

    public void DelayStopBlocking()
    {
        if (!controlledPlayer) return;
        controlledPlayer.DelayStopBlock();
    }

    /// <summary>
    /// Tries to pick up a bomb.
    /// </summary>
    /// <param name="a_pickup">The bomb to pickup</param>
    /// <returns>True if the controller was able to pick it up, false if the controller already is carrying something.</returns>
    public bool TryPickupItem(Pickup a_pickup)
    {
        if (currentPickup == null && !isDead)
        {
            currentPickup = a_pickup;
            pickupCharges = dalratra.Singleton<PickupStats>.Instance.allPickupStats[currentPickup.pickupType].charges;
            if (!isBot)
            {
                PickupButton.instance.RefreshButtonDisplay();
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Example: a 3-charge pickup reaches 0 on its third use and is cleared; earlier uses only
    /// refresh the charge display.
    /// </summary>
    public void DecrementPickupCharges()
    {
        pickupCharges--;

        if (pickupCharges <= 0)
        {
            ClearPickup();
        }
        else
        {
            PickupButton.instance.RefreshCharges();
        }
    }

    public void ClearPickup()
    {
        currentPickup = null;
        pickupCharges = 0;
        if (!isBot)
        {
            PickupButton.instance.RefreshButtonDisplay();
        }
    }

    /// <summary>
    /// Uses the pickup the controller is holding
    /// </summary>
    public void UsePickup()
    {
        // Does nothing without a live blob or pickup. Flag and MagicBomb return before the charge
        // is spent, so they stay held, and an unknown type throws. Every other case falls through
        // to DecrementPickupCharges.
        if (controlledPlayer == null || controlledPlayer.isDead)
        {
            return;
        }

        if (currentPickup == null)
        {
            return;
        }

        if (isMe)
            PlayfabManager.instance.LogEvent(StaticStrings.AnalyticEvents.UsePickUp, new KeyValuePair<string, object>(StaticStrings.AnalyticParameters.PickUpType, currentPickup.pickupType.ToString()));
        switch (currentPickup.pickupType)
        {
            case Pickup.Types.HealthSmall:
            case Pickup.Types.HealthMedium:
            case Pickup.Types.HealthLarge:
                // The cast assumes health pickup types are PickupHealth objects.
                controlledPlayer.AddHealth(((PickupHealth)currentPickup).healthAmount, 1);
                if (!controlledPlayer.controller.isBot)
                    AudioController.Play("Pickup_Health_Activate", controlledPlayer.position);
                else
                    AudioController.Play("Pickup_Health_Activate_NPC", controlledPlayer.position);
                controlledPlayer.RpcHealPickupActivate();
                break;
            case Pickup.Types.Bomb:
                Quaternion rotation;

                // The bomb aims along the charge direction, then the stick direction, then the
                // blob's facing, whichever is first non-zero.
                if (abilityOrPickupChargeDirection != Helpers.Vec3Zero)
                {
                    rotation = Quaternion.LookRotation(abilityOrPickupChargeDirection);
                }
                else if (VirtualStick.controlInstance.direction != Helpers.Vec2Zero)
                {
                    rotation = Quaternion.LookRotation(new Vector3(VirtualStick.controlInstance.direction.x, 0f, VirtualStick.controlInstance.direction.y));
                }
                else
                {
                    rotation = Quaternion.LookRotation(controlledPlayer.transform.forward);
                }

                Instantiate(Resources.Load<Bomb>("Bomb"), controlledPlayer.transform.position, rotation).InitWithOwnerIDAndDamage(PlayerId, ((PickupBomb)currentPickup).damageAmount);
                break;

            case Pickup.Types.Flag:
                return;
            case Pickup.Types.MagicBomb:
                return;

            case Pickup.Types.Shield:
                controlledPlayer.RpcShieldAbilityActivate();
                break;

            case Pickup.Types.Spike:
                // Loads a Spike from Resources under the prefab's name, so a matching resource
                // must exist.
                Instantiate(Resources.Load<Spike>(spikePrefab.name), controlledPlayer.transform.position, controlledPlayer.transform.rotation).InitWithSpawnerID(PlayerId);
                break;

            default:
                throw new UnityException("Unhandled pickup type " + currentPickup.pickupType);
        }

        DecrementPickupCharges();
    }

    public void OnCollectedStatPip()
    {
        // The health percent is read before the pip count changes, and the health is computed from
        // it after the increment.
        float healthPercent = controlledPlayer.GetHealthPercentForLevelChange(out float healthPercentForNextLevel);
        statPipsCollected++;

        short health = Player.SmallFloatToShort(controlledPlayer.GetHealthFromPercent(healthPercent));
        int healthGainSpeedIndex;
        Helpers.ArrayContains<float>(healthGainSpeeds, statsBar.lerpSpeedHealth, out healthGainSpeedIndex);
        // The stats bar's current lerp speed is looked up in healthGainSpeeds; Mathf.Max turns any
        // negative index into 0 before the byte cast.
        controlledPlayer.RpcSetHealth(health, health, (byte)Mathf.Max(0, healthGainSpeedIndex), false, Player.DamageTypes.None, Vector3.zero, 0);

        this.PlayAudio("Pickup", "Pickup_NPC", "Pickup_NPC", transform);

        statsBar.SetStatPipsCollected(statPipsCollected);
        controlledPlayer.SetTransformScale(controlledPlayer.scaleAmount);
    }

    /// <summary>
    /// Whenever the character you're using has to use it's facing direction instead of where the virtual stick is pointing.
    /// </summary>
    /// <param name="a_useFacingDirection">Use character facing direction?</param>
    /// <returns>The prefered rotation</returns>
    public Quaternion GetAbilityOrPickupRotation(bool a_useFacingDirection)
    {
        // Bots and callers asking for facing get the blob's rotation; otherwise it looks along the
        // charge direction.
        if (a_useFacingDirection || isBot)
        {
            return controlledPlayer.transform.rotation;
        }
        else
        {
            return Quaternion.LookRotation(abilityOrPickupChargeDirection);
        }
    }

    /// <summary>
    /// Whenever the character you're using has to use it's facing direction instead of where the virtual stick is pointing.
    /// </summary>
    /// <param name="a_useFacingDirection">Use character facing direction?</param>
    /// <returns>The prefered directon</returns>
    public Vector3 GetAbilityOrPickupDirection(bool a_useFacingDirection)
    {
        if (a_useFacingDirection || isBot)
        {
            return controlledPlayer.transform.forward;
        }
        else
        {
            return abilityOrPickupChargeDirection;
        }
    }

    /// <summary>
    /// Cancels the current ability.
    /// </summary>
    public void CancelAbility()
    {
        // Interrupts the running ability and turns off bCanAttack, which nothing here turns back
        // on.
        if (abilityComponent != null)
        {
            abilityComponent.Interrupt();
            abilityComponent.bCanAttack = false;
        }
    }

    /// <summary>
    /// Non-bots play their clip without a position; bots play theirs at the given transform.
    /// </summary>
    public void PlayAudio(string a_ownPlayersAudio, string a_botAudio, string a_otherPlayersAudio, Transform a_transform)
    {
        if (isBot)
        {
            AudioController.Play(a_botAudio, a_transform.position);
        }
        else
        {
            AudioController.Play(a_ownPlayersAudio);
        }
    }

    /// <summary>
    /// One cached wait is shared by every emote, so removing an emote does not allocate a new wait.
    /// </summary>
    readonly WaitForSeconds emotePostRemoveDeleteWait = new WaitForSeconds(0.3f);
    /// <summary>
    /// Plays "On", waits the emote's display time, plays "Off", waits 0.3 s, then destroys the
    /// emote and clears isPlayingEmote.
    /// </summary>
    private IEnumerator DelayedRemoveEmote(Emote a_emote)
    {
        a_emote.animator.Play("On");

        yield return new WaitForSeconds(a_emote.displayTime);

        a_emote.animator.Play("Off");

        yield return emotePostRemoveDeleteWait;

        Destroy(a_emote.gameObject);
        isPlayingEmote = false;
    }

    /// <summary>
    /// Refused while an emote is showing or no blob exists. The index selects from
    /// Global.settings.emotes, and the emote is placed at the blob's canvas position plus
    /// emotesOffset.
    /// </summary>
    public virtual void RpcAddEmote(byte a_emoteIndex)
    {
        if(isPlayingEmote)
        {
            return;
        }

        if (!controlledPlayer)
            return;

        isPlayingEmote = true;
        GameObject emote = Instantiate(Global.settings.emotes[a_emoteIndex], HUDManager.instance.spawnContainer);

        Emote emoteScript = emote.GetComponent<Emote>();
        Vector3 controlledPlayerPos = deathPos;


        if (controlledPlayer)
        {
            controlledPlayerPos = controlledPlayer.position;
        }

        Vector3 newPos = Helpers.WorldToCanvas(controlledPlayerPos) + emotesOffset;
        emoteScript.transform.localPosition = newPos;

        emoteScript.Initialise(controlledPlayer, emotesOffset);

        StartCoroutine(DelayedRemoveEmote(emoteScript));
    }

    /// <summary>
    /// Disables every blob that exists and skips controllers without one.
    /// </summary>
    public static void DisableAllPlayers()
    {
        for (int i = 0; i < instances.Count; i++)
        {
            if (instances[i].controlledPlayer)
            {
                instances[i].controlledPlayer.Disable(true);
            }
        }
    }

    /// <summary>
    /// The bytes are cast to EAbilityType without a range check and passed to the ability
    /// component.
    /// </summary>
    public void SetAbilities(byte a_ability1, byte a_ability2)
    {
        this.ability1 = (Warrior.Ability.EAbilityType)a_ability1;
        this.ability2 = (Warrior.Ability.EAbilityType)a_ability2;

        abilityComponent.SetSelectedAbilities(this.ability1, this.ability2);
    }

    /// <summary>
    /// Stores meta levels and rune multipliers before SetAbilities passes the abilities to the
    /// component.
    /// </summary>
    protected virtual void SetAbilitiesAndSkillsAndRunes(byte a_ability1, byte a_ability2, byte a_metaLevel1, byte a_metaLevel2, float a_runeDamageMult, float a_runeHealthMult, float a_runeMoveSpeedMult, float a_runeAttackSpeedMult, float a_runeMagnetMult)
    {
        ability1MetaLevel = a_metaLevel1;
        ability2MetaLevel = a_metaLevel2;

        damageRuneMult = a_runeDamageMult;
        healthRuneMult = a_runeHealthMult;
        moveSpeedRuneMult = a_runeMoveSpeedMult;
        attackSpeedRuneMult = a_runeAttackSpeedMult;
        magnetRuneMult = a_runeMagnetMult;

        SetAbilities(a_ability1, a_ability2);
    }

    /// <summary>
    /// In battle royale, placement is the count of controllers still alive plus one; this
    /// controller is already marked dead. Example: 10 controllers with 3 still alive gives
    /// placement 4, shown on the death popup for non-bots.
    /// </summary>
    protected virtual void RpcOnDeath()
    {
        isDead = true;

        deaths++;

		if (GameModeManager.instance.inBattleRoyale) 
		{
			int notDeadCount = 0;
			for (int i = 0; i < instances.Count; ++i) 
			{
				if (!instances[i].isDead) 
				{
					++notDeadCount;
				}
			}

			battleRoyalePlacement = notDeadCount + 1;

			if (!isBot) 
			{
                HUDManager.instance.deathPopup.placementNumber.text = battleRoyalePlacement.ToString();
			}
		}
    }

    /// <summary>
    /// Set the XP of a player.
    /// </summary>
    /// <param name="a_newXP">The new xp of the player.</param>
    public void RpcSetXP(int a_newXP, bool a_snapImmediately = false)
    {
        // Don't care about XP in infiniti level.
        if (GameModeManager.instance.inInfiniti)
        {
            return;
        }
        // Don't care in Skill trial play!
        if (GameModeManager.instance.inSkillTryPlay)
        {
            return;
        }

        // XP is counted within the current level: xp runs from 0 to the level's threshold minus
        // one, and anything past the threshold becomes a level-up.
        PlayerStats.LevelStats levelStats = currentStats;

        int xpForCurrentLevel = levelStats.xp;
        int levelsUpgraded = 0;

        // We don't want to get caught up in a massive while loop.
        // If we are already on max level, we don't want to do any calcs.
        if (level == maxLevel)
        {
            // At the cap, XP is pinned at threshold minus one; for example, threshold 500 gives
            // 499, so the loop below never runs.
            a_newXP = xpForCurrentLevel - 1;
        }

        // Check if we have passed our XP for this level, so we can upgrade the character!
        if (a_newXP >= xpForCurrentLevel)
        {
            // How many levels can we go up at maxium?
            int maxLevelAbleToReach;
            maxLevelAbleToReach = maxLevel;

            // Example: level 3, threshold 100, new XP 250, next thresholds 120 then 140, cap 10.
            // 250 becomes 150 at level 4, then 30 at level 5, and the loop ends with SetLevel(5).
            while (a_newXP >= xpForCurrentLevel)
            {
                // Subtract the xp to go.
                a_newXP -= xpForCurrentLevel;

                if (level + levelsUpgraded < maxLevelAbleToReach)
                {
                    // Increment the levels.
                    levelsUpgraded++;

                    // Grab the next levels stats, so we can apply the new XP amount required.
                    xpForCurrentLevel = (isBot ? dalratra.Singleton<PlayerStats>.Instance.GetBotStats(level + levelsUpgraded, ((BotController)this).stats.playerStatsIndex) : dalratra.Singleton<PlayerStats>.Instance.GetPlayerStats(level + levelsUpgraded)).xp; ;
                    // On reaching the cap mid-loop, XP is set to the new threshold minus one,
                    // which also ends the loop.
                    if (level + levelsUpgraded == maxLevelAbleToReach)
                    {
                        a_newXP = xpForCurrentLevel - 1;
                    }
                }
                else
                {
                    // Reached only when already at the cap; pinning below the threshold exits the
                    // loop.
                    a_newXP = xpForCurrentLevel - 1;
                }
            }

            if (levelsUpgraded != 0)
            {
                SetLevel(level + levelsUpgraded, false);
            }
        }

        if (statsBar != null)
        {
            // Level-ups and snap requests set the bar outright; otherwise it animates from the old
            // xp. That is why xp is assigned only after this block.
            if (a_snapImmediately || levelsUpgraded > 0)
            {
                statsBar.SetXPFraction(a_newXP, currentStats.xp);
                statsBar.CancelXPLerp();
            }
            else
            {
                statsBar.LerpXPTo(xp, a_newXP, currentStats.xp);
            }
        }

        // Set the XP
        xp = a_newXP;
    }

    /// <summary>
    /// Sets the final score and locks it, so later AddScore calls are ignored.
    /// </summary>
    public virtual void RpcGameEndedSetScore(int a_score)
    {
        score = a_score;
        lockScore = true;
    }

    /// <summary>
    /// Replaces the score without touching lockScore.
    /// </summary>
    public virtual void RpcResyncScore(int a_score)
    {
        score = a_score;
    }
}
