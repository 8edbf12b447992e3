/*
 * Runs a computer-controlled fighter through a NavMeshAgent. Awake rolls a profile level and turns
 * the difficulty stats into squared ranges. Start picks a unique name, an equipment pack, two
 * abilities, a team and a unique negative id, then starts a coroutine chain that calls
 * UpdateTargets every half second. UpdateTargets is also called whenever the agent reaches its
 * stopping distance in Update. It picks attack, flee or pickup targets, fires abilities and
 * pickups whose range checks pass, and sets the agent destination. Update also handles the melee
 * attack delay, agent speed, stuck detection and off-mesh link traversal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

/// <summary>
/// Controller subclass that always reports itself as a bot; its PlayerId is the negative botId
/// chosen in Start rather than a network player id.
/// </summary>
public sealed class BotController : Controller
{
#region BALANCE_STATS
    [Header("Emotes")]
    [SerializeField]
    private byte[] onKillEmotes;
    /// <summary>
    /// Drawn from in OnDeath the same way as onKillEmotes, so it needs at least one entry whenever
    /// onDeathEmoteChance is above zero.
    /// </summary>
    [SerializeField]
    private byte[] onDeathEmotes;
    /// <summary>
    /// Seconds between UpdateTargets calls made by the InfrequentUpdate coroutine.
    /// </summary>
    private const float TARGET_UPDATE_TIME = 0.5f;
    /// <summary>
    /// Set in Awake to 0.1 seconds per existing controller, so bots created together start their
    /// target loops at staggered times instead of all on the same frame.
    /// </summary>
    private float targetExtraInitialWait = 0;
    private const int MAX_TARGET_UPDATES_WITHIN_UPDATE_FREQUENCY = 2;
    /// <summary>
    /// Starts far in the past so that the death-wall focus check at the top of UpdateTargets does
    /// not block target updates before any death-wall damage has been taken.
    /// </summary>
    private float lastTouchedDeathWallTime = -1000;
#endregion //BALANCE_STATS
#region PROPERTIES
    public override bool isBot
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Bots share the id space with players, so Start searches downward from -2 for an id that no
    /// other controller in instances uses.
    /// </summary>
    public override int PlayerId => botId;

    /// <summary>
    /// Taken from the spawned Player in SpawnPlayer and again in OnMasterClientChanged. It stays
    /// null until the first successful spawn, so code that reaches it earlier cannot run.
    /// </summary>
    internal NavMeshAgent agent;

    /// <summary>
    /// Typed as Killable because UpdateTargets may also aim at an NpcPip or NPC, not only a Player;
    /// all three targets are cleared and rebuilt on each full UpdateTargets pass.
    /// </summary>
    private Killable attackTarget;
    private Player fleeTarget;
    private Pickup pickupTarget;

    private int botId;
    private Coroutine infrequentUpdate;

    /// <summary>
    /// Rolled once per bot in Awake. A rival whose estimated health exceeds this bot's by at least
    /// this much becomes a flee candidate instead of an attack candidate.
    /// </summary>
    private float healthDifferenceToFlee;
    /// <summary>
    /// These squared radii are compared with sqrMagnitude values in UpdateTargets, so no square
    /// roots are needed in the per-player loop.
    /// </summary>
    private float sqrGroupCheckRadius;
    private float sqrMaxRangeToUseCounter;
    private float sqrMaxRangeToUseShield;
    private float sqrMaxRangeToUseDash;
    private float sqrMaxRangeToUseSlam;
    private float sqrMaxRangeToUseFireball;
    private float sqrMaxRangeToUseHook;
    private float sqrMaxRangeToUseSpin;
    private float sqrMaxRangeToUseJumpAttack;
    private float sqrMaxRangeToUseBomb;
    private float sqrMinRangeToUseBomb;
    /// <summary>
    /// Number of upcoming UpdateTargets calls to ignore, set after breaking out of a stuck position
    /// so the escape destination is not overwritten at once.
    /// </summary>
    private int targetUpdatesLeftToSkip;
    private float nextUpdateTargetPositionTime;
    /// <summary>
    /// Seconds the bot has moved less than 0.1 units since lastPos was recorded; reset whenever it
    /// moves further.
    /// </summary>
    private float stuckInWallTimer;
    private Vector3 lastPos;
    /// <summary>
    /// Reused out parameter for the downward redirect raycasts in UpdateTargets.
    /// </summary>
    private RaycastHit fleeAttemptHitResult;
    /// <summary>
    /// Melee delay state used by Update. Values below -5 mean the bot was out of range and a fresh
    /// delay must be rolled; positive values count down; zero or less (but not below -5) means
    /// attack now.
    /// </summary>
    private float timeUntilCanAttack;
    private bool isTraversingOffMeshLink = false;
    /// <summary>
    /// Static, so one value is shared by every bot and loaded in Awake only when it is still zero
    /// or when no controllers exist yet.
    /// </summary>
    private static float blockMinAmount = 0;
    /// <summary>
    /// Time before which UseAbilityIfOwned refuses to act, set three seconds after abilities are
    /// assigned in SetBotSkill.
    /// </summary>
    private float abilityStartTime;

    public BotControllerStats.SingleDifficultyBotControllerStats stats;

    /// <summary>
    /// Item ids and chosen skills remembered by SetBotSkill so SetBotSkillEffect can reapply the
    /// effects on every spawn.
    /// </summary>
    internal string m_currentPickID;
    internal string m_currentWeaponID;
    internal string m_currentColorID;
    internal Warrior.Ability.EAbilityType m_currentskillType1;
    internal Warrior.Ability.EAbilityType m_currentskillType2;
    /// <summary>
    /// Cosmetic overrides read in Start. Any value of 0 or more replaces the random roll for that
    /// slot, and -1 keeps the random choice.
    /// </summary>
    internal int forcedColour = -1;
    internal int forcedWeapon = -1;
    internal int forcedHat = -1;
    internal int forcedFace = -1;
    internal int forcedTail = -1;

#endregion //PROPERTIES
#region CALLBACK_FUNCTIONS

    protected override void Awake()
    {
        // The stats are read before base.Awake runs, so everything below can use this difficulty's
        // values.
        stats = dalratra.Singleton<BotControllerStats>.Instance.GetBotStats();
        if (blockMinAmount == 0 || instances == null || instances.Count == 0)
        {
            blockMinAmount = dalratra.Singleton<DefaultVariables>.Instance.GetFloat(StaticStrings.VariablesKeys.botMinimumBlockAmount);
        }
        base.Awake();
        profileLevel = this.stats.profileLevel;
        // Random.Range with ints excludes the upper bound, so a base level L becomes a value from
        // 0 to 2L. For example, L = 5 gives 0..10, which is then clamped to at least 1 and to the
        // maximum out-of-game level.
        profileLevel += UnityEngine.Random.Range(-this.stats.profileLevel, this.stats.profileLevel + 1);
        if (profileLevel < 1)
            profileLevel = 1;
        if (profileLevel > dalratra.Singleton<OutOfGameXPStats>.Instance.GetMaxOOGPlayerLevel())
            profileLevel = dalratra.Singleton<OutOfGameXPStats>.Instance.GetMaxOOGPlayerLevel();

        // Load stats from DalraTra.
        eloRating = this.stats.eloRating;
        // One more than the provisional game count, so the bot is not treated as being in its
        // provisional ranked period.
        rankedGamesPlayed = dalratra.Singleton<DefaultVariables>.Instance.GetInt(StaticStrings.VariablesKeys.noOfProvisionalGames) + 1;

        // Counts controllers already registered at this point, giving 0.1 s more delay for each
        // one. For example, three existing entries give a 0.3 s first wait in InfrequentUpdate.
        this.targetExtraInitialWait = 0.1f * instances.Count;
        this.sqrGroupCheckRadius = this.stats.groupCheckRadius * this.stats.groupCheckRadius;
        // Infiniti mode takes the dash, fireball and hook ranges from its own AI row instead of
        // the difficulty stats; the other ranges always come from stats.
        if(GameModeManager.instance.inInfiniti)
        {
            InfinitiModeData currentInfinitiXpMult = dalratra.Singleton<InfinitiModeStats>.Instance.GetDataForKey(InfinitiModeStats.Row.AI);
            this.sqrMaxRangeToUseDash = currentInfinitiXpMult.lockMaxRangeToUseDash * currentInfinitiXpMult.lockMaxRangeToUseDash;
            this.sqrMaxRangeToUseFireball = currentInfinitiXpMult.lockMaxRangeToUseFireball * currentInfinitiXpMult.lockMaxRangeToUseFireball;
            this.sqrMaxRangeToUseHook = currentInfinitiXpMult.lockMaxRangeToUseHook * currentInfinitiXpMult.lockMaxRangeToUseHook;
        }
        else
        {
            this.sqrMaxRangeToUseDash = this.stats.maxRangeToUseDash * this.stats.maxRangeToUseDash;
            this.sqrMaxRangeToUseFireball = this.stats.maxRangeToUseFireball * this.stats.maxRangeToUseFireball;
            this.sqrMaxRangeToUseHook = this.stats.maxRangeToUseHook * this.stats.maxRangeToUseHook;
        }
        this.sqrMaxRangeToUseShield = this.stats.maxRangeToUseShield * this.stats.maxRangeToUseShield;
        this.sqrMaxRangeToUseCounter = this.stats.maxRangeToUseCounter * this.stats.maxRangeToUseCounter;
        this.sqrMaxRangeToUseSlam = this.stats.maxRangeToUseSlam * this.stats.maxRangeToUseSlam;
        this.sqrMaxRangeToUseSpin = this.stats.maxRangeToUseSpinAttack * this.stats.maxRangeToUseSpinAttack;
        this.sqrMaxRangeToUseJumpAttack = this.stats.maxRangeToUseJumpAttack * this.stats.maxRangeToUseJumpAttack;
        this.sqrMaxRangeToUseBomb = this.stats.maxRangeToUseBomb * this.stats.maxRangeToUseBomb;
        this.sqrMinRangeToUseBomb = this.stats.minRangeToUseBomb * this.stats.minRangeToUseBomb;

        // The float overload of Random.Range includes both ends, so the threshold can equal either
        // bound.
        this.healthDifferenceToFlee = Random.Range(stats.minHealthDifferenceToFlee, stats.maxHealthDifferenceToFlee);

        int abilityCount = System.Enum.GetValues(typeof(Warrior.Ability.EAbilityType)).Length;
    }

    protected override void Start()
    {
        base.Start();

        // Pick a random bot name that no other bot is using.
        int hax = UnityEngine.Random.Range(0, Global.settings.botNames.Length);

        // Rerolls until it finds a name index that no other bot has claimed. The loop can only
        // finish while fewer bots exist than entries in botNames.
        while (BotManager.instance.randBotNames.Contains(hax))
        {
            hax = UnityEngine.Random.Range(0, Global.settings.botNames.Length);
        }

        // Claims the index in the shared set so bots that start later skip it.
        BotManager.instance.randBotNames.Add(hax);

        if (GameModeManager.instance.inSkillTryPlay)
        {
            playerNameString = GUIUtils.GetTermTranslation("AINAME_ SkillTryPlay");
        }
        else
        {
            playerNameString = GUIUtils.GetTermTranslation("AINAME_" + Global.settings.botNames[hax]);
        }
        // Applies the name to the stats bar, the field and the GameObject name.
        RpcAssignNameString(playerNameString);

        int randomColour = UnityEngine.Random.Range(0, Global.settings.colours.Length);
        int randomWeapon = UnityEngine.Random.Range(0, Global.settings.weaponsSingleHanded.Length);

        BotEquipmentData currentStatBundleWithXp = dalratra.Singleton<BotEquipmentStats>.Instance.GetDataForLevel(this.stats.playerStatsIndex);

        // The pack is chosen from all packs of the rarity listed for this difficulty's equipment
        // bundle, so the list must not be empty for the index below to be valid.
        List<PackItemStats.PackStat> packsOfSpecificRarity = dalratra.Singleton<PackItemStats>.Instance.GetStatsByRarity(currentStatBundleWithXp.packRaritys);
        int randomPack = UnityEngine.Random.Range(0, packsOfSpecificRarity.Count);

        // A pack may suggest weapons as a comma-separated id list. One id is picked at random and
        // replaces the random weapon index; packs without suggestions keep the roll from above.
        if (!string.IsNullOrEmpty(packsOfSpecificRarity[randomPack].suggesWeapon))
        {
            string[] suggestedWeaponsIndexes = packsOfSpecificRarity[randomPack].suggesWeapon.Split(',');
            int suggestedWeapon = UnityEngine.Random.Range(0, suggestedWeaponsIndexes.Length);
            randomWeapon = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.WEAPON, suggestedWeaponsIndexes[suggestedWeapon]);
        }

        // Hat, face and tail always come from the chosen pack, unlike colour and weapon, which may
        // be random.
        int randomHat = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.HAT, packsOfSpecificRarity[randomPack].hat);
        int randomFace = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.FACE, packsOfSpecificRarity[randomPack].face);
        int randomTail = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.TAIL, packsOfSpecificRarity[randomPack].tail);

        // Forced values are applied last, so they win over both the random roll and the pack's
        // suggestion.
        if (forcedColour >= 0)
        {
            randomColour = forcedColour;
        }
        if (forcedWeapon >= 0)
        {
            randomWeapon = forcedWeapon;
        }
        if (forcedHat >= 0)
        {
            randomHat = forcedHat;
        }
        if (forcedFace >= 0)
        {
            randomFace = forcedFace;
        }
        if (forcedTail >= 0)
        {
            randomTail = forcedTail;
        }

        equip = new Equipment(randomColour, randomWeapon, randomHat, randomFace, randomTail, 0);
        if (GameModeManager.instance.inChallengeBoss)
        {
            team = GetTeamWithBossPlayers(this);
        }
        else
        {
            team = GetTeamWithLeastPlayers(this);
        }

        // Uses the final weapon and colour indexes, including any forced ones, so the skills match
        // the equipment that is actually worn.
        this.SetBotSkill(packsOfSpecificRarity[randomPack].packID, Global.settings.weaponsSingleHanded[randomWeapon].id, Global.settings.colours[randomColour].id);

        this.SetEquip(equip, team);

        // The team is chosen again after SetEquip. In Challenge Boss mode a bot on the local
        // player's team is set to level 1 and an opposing bot to level 15; Infiniti mode uses its
        // locked AI level.
        switch (GameModeManager.instance.gameMode)
        {
            case GameModeManager.GameMode.INFINITI:
                team = GetTeamWithLeastPlayers(this);
                this.SetLevel(dalratra.Singleton<InfinitiModeStats>.Instance.GetDataForKey(InfinitiModeStats.Row.AI).lockLevel, true);
                break;
            case GameModeManager.GameMode.CHALLENGE_BOSS:
                team = GetTeamWithBossPlayers(this);
                this.SetLevel(PlayerController.localInstance.team == team ? 1 : 15, true);
                break;
            default:
                team = GetTeamWithLeastPlayers(this);
                break;
        }

        // Walks downward from -2. For example, if other controllers already use -2 and -3, this
        // bot gets -4.
        botId = -2;
        while (!IsIdUnique(botId)) { botId--; }
        RPCUpdateBotId(botId);

        // Stops any earlier loop first so a bot never runs two target-update chains at once.
        if (infrequentUpdate != null)
            StopCoroutine(infrequentUpdate);
        infrequentUpdate = StartCoroutine(DelayedStartServer());
    }
    /// <summary>
    /// Fills two ability slots. The pack's skill goes to slot 1, the weapon's to slot 2, and the
    /// colour's skill fills only the first empty one. For example, pack NoTag, weapon Dash and
    /// colour Hook give Hook and Dash. Any slot still NoTag is then filled from abilities unlocked
    /// at profileLevel.
    /// </summary>
    private void SetBotSkill(string _packID, string _weaponID, string _colorID)
    {
        Warrior.Ability.EAbilityType packSkill = dalratra.Singleton<SkillEffects>.Instance.GetSkillForItemID(_packID);
        Warrior.Ability.EAbilityType weaponSkill = dalratra.Singleton<SkillEffects>.Instance.GetSkillForItemID(_weaponID);
        Warrior.Ability.EAbilityType colorSkill = dalratra.Singleton<SkillEffects>.Instance.GetSkillForItemID(_colorID);
        Warrior.Ability.EAbilityType skillType1 = packSkill;
        Warrior.Ability.EAbilityType skillType2 = weaponSkill;

        if (skillType1 == Warrior.Ability.EAbilityType.NoTag)
        {
            skillType1 = colorSkill;
        }
        else if (skillType2 == Warrior.Ability.EAbilityType.NoTag)
        {
            skillType2 = colorSkill;
        }

        // 能力は毎回ランダムで決める
        List<Warrior.Ability.EAbilityType> list = new List<Warrior.Ability.EAbilityType>();
        // Only abilities whose unlock level is at or below the rolled profile level are
        // candidates, so higher-level bots get a wider pool.
        foreach (KeyValuePair<Warrior.Ability.EAbilityType, MetaAbilitiesStats.MetaAbilityStats> keyValuePair in MetaAbilitiesStats.sortedStats)
        {
            if (profileLevel >= keyValuePair.Value.unlockLevel)
            {
                list.Add(keyValuePair.Key);
            }
        }

        byte rand1 = (byte)UnityEngine.Random.Range(0, list.Count);
        byte rand2 = (byte)UnityEngine.Random.Range(0, list.Count);
        // A duplicate second index moves forward by one and wraps to 0, so the two picks differ
        // whenever the pool has at least two entries. For example, with Count 4 and both picks at
        // 3, rand2 becomes 0. With a single entry both stay 0.
        if (rand2 == rand1)
        {
            if (rand2 == list.Count - 1)
            {
                rand2 = 0;
            }
            else
            {
                rand2++;
            }
        }

        // The pool is indexed only when a slot is still NoTag, so with two item-granted skills an
        // empty pool is never touched.
        if (skillType1 == Warrior.Ability.EAbilityType.NoTag)
        {
            if (skillType2 == Warrior.Ability.EAbilityType.NoTag)
            {
                // 2つに能力を設定する
                skillType1 = list[rand1];
                skillType2 = list[rand2];
            }
            else if (list[rand1] == skillType2)
            {
                skillType1 = list[rand2];
            }
            else
            {
                skillType1 = list[rand1];
            }
        }
        else if (skillType2 == Warrior.Ability.EAbilityType.NoTag)
        {
            // Same duplicate check in the other direction, keeping slot 2 different from the
            // item-granted slot 1 when possible.
            if (list[rand1] == skillType1)
            {
                skillType2 = list[rand2];
            }
            else
            {
                skillType2 = list[rand1];
            }
        }

        this.SetAbilitiesAndSkillsAndRunesForBot((byte)skillType1, (byte)skillType2);
        // Gives a three-second grace period after assignment before UseAbilityIfOwned will fire
        // anything except the tutorial default.
        this.abilityStartTime = Time.time + 3;

        m_currentPickID = _packID;
        m_currentWeaponID = _weaponID;
        m_currentColorID = _colorID;
        m_currentskillType1 = skillType1;
        m_currentskillType2 = skillType2;
    }

    private void SetBotSkillEffect()
    {
        // Skill visual effects are skipped when the stored effects preference is anything other
        // than 1; a missing key counts as 1.
        if (PlayfabPrefs.GetInt(StaticStrings.PlayerPrefsKeys.FxEnabled, 1) != 1)
        {
            return;
        }
        SetSkillEffect(m_currentskillType1, m_currentPickID, m_currentWeaponID, m_currentColorID);
        SetSkillEffect(m_currentskillType2, m_currentPickID, m_currentWeaponID, m_currentColorID);
    }

    public override Player SpawnPlayer(Vector3 a_position)
    {
        // No body is spawned during the pre-game phases; callers receive null.
        if (PhotonGameController.instance.isInPreGame || PhotonGameController.instance.isInPreGameAlmostEnded)
        {
            return null;
        }

        Player result = base.SpawnPlayer(a_position);

        if (result != null)
        {
            agent = result.GetComponent<NavMeshAgent>();
            // Turning off agent rotation stops the agent from turning the transform while it
            // moves.
            agent.updateRotation = false;

            // The new body is disabled right away if the game has ended, or if movement is locked
            // outside a free-for-all start countdown.
            if ((PhotonGameController.instance.isGameEnded || ((!PhotonGameController.instance.isInGameStartCountdown || GameModeManager.instance.teamsEnabled) && this.movementLocked)) && result != null)
            {
                result.Disable(!GameModeManager.instance.inTutorial);
            }
        }

        // Because && binds tighter than ||, this locks movement during a countdown without teams,
        // or during either pre-game phase.
        if (PhotonGameController.instance.isInGameStartCountdown && !GameModeManager.instance.teamsEnabled || (PhotonGameController.instance.isInPreGame || PhotonGameController.instance.isInPreGameAlmostEnded))
        {
            this.SetMovementLocked(true);
        }

        // Runs on every spawn, not only the first, so the effects are reapplied to each new body.
        SetBotSkillEffect();
        return result;
    }

    protected override void Update()
    {
        base.Update();

        if (PhotonGameController.instance.isGameEnded)
        {
            return;
        }

        // In the tutorial the bot can move only while the local player is at least about 4.47
        // units away (squared distance 20), the fire touch tutorial is not active, and the step is
        // not the player-fireball step.
        if (GameModeManager.instance.inTutorial)
        {
            if (controlledPlayer)
            {
                Vector3 direction = PlayerController.localInstance.controlledPlayer.position - controlledPlayer.position;
                if (direction.sqrMagnitude >= 20 && !TutorialManager.instance.touchTutorialFire)
                {
                    if (TutorialManager.instance.step is TutorialStep_PlayerUseFireBall)
                    {
                        SetMovementLocked(true);
                    }
                    else
                    {
                        SetMovementLocked(false);
                    }
                }
                else
                {
                    SetMovementLocked(true);
                }
            }
        }

        if (controlledPlayer)
        {
            // The second check catches a destroyed Unity object that the interface reference still
            // holds, since a plain null comparison on the interface misses it.
            if (controlledPlayer.closestPlayer != null && controlledPlayer.closestPlayer as MonoBehaviour != null)
            {
                // The reach is the current attack's scaled range plus the target's radius, or the
                // crate hit radius for anything that is not a Player, and it is compared squared.
                float hitRadius = controlledPlayer.scaledAttackRange(controlledPlayer.currentAttackNumber);
                if (controlledPlayer.closestPlayer as Player)
                    hitRadius += (controlledPlayer.closestPlayer as Player).scaledRadius;
                else
                    hitRadius += StatPipCrate.hitRadius;
                if ((controlledPlayer.closestPlayer.position - controlledPlayer.position).sqrMagnitude < (hitRadius * hitRadius))
                {
                    // Player is within attackable range.
                    if (timeUntilCanAttack < -5f)
                    {
                        // Calculate how long until the Controller is allowed to attack, after the controller has just become eligible to attack.
                        timeUntilCanAttack = UnityEngine.Random.Range(stats.minDelayBeforeAttack, stats.maxDelayBeforeAttack);
                    }
                    else if (timeUntilCanAttack > 0)
                    {
                        // Controller is waiting to attack.
                        timeUntilCanAttack -= Time.deltaTime;
                    }
                    else if (!GameModeManager.instance.inTutorial && !GameModeManager.instance.inSkillTryPlay)
                    {
                        // Controller is allowed to attack.
                        controlledPlayer.Attack();
                    }
                }
                else
                {
                    // Leaving range resets to the sentinel, so a new random delay is rolled each
                    // time the target comes back into reach.
                    timeUntilCanAttack = -10f;
                }
            }
        }

        // Only runs while the agent is enabled; SetMovementLocked(true) disables it and so pauses
        // this whole block.
        if (controlledPlayer && agent.enabled)
        {
            float speed = currentStats.moveSpeed * usingAbilitySpeedMult * pickupSpeedMult * moveSpeedRuneMult;
            if (GameModeManager.instance.inSkillTryPlay)
            {
                agent.speed = 0;
            }
            else if (GameModeManager.instance.inFreeForAll)
            {
                // Free-for-all adds speedBonus as a percentage. For example, speed 4 with bonus 25
                // gives 4 + 0.25 × 4 = 5.
                agent.speed = (speed) + (stats.speedBonus * 0.01f * speed);
            }
            else
            {
                agent.speed = speed;
            }

            // On reaching the destination a new target is chosen at once rather than waiting for
            // the half-second loop, and the rest of this frame's movement handling is skipped.
            if (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance)
            {
                UpdateTargets();
                return;
            }

            // Moving more than 0.1 units (squared 0.01) from the last recorded point counts as
            // progress and clears the stuck timer.
            if ((lastPos - controlledPlayer.position).sqrMagnitude > 0.01f)
            {
                stuckInWallTimer = 0;
                lastPos = controlledPlayer.position;
            }
            else
            {
                stuckInWallTimer += Time.deltaTime;
                // Only a bot with a flee target tries to break free. It heads to a point five
                // times its offset toward that target and then skips some target updates so the
                // detour is not replaced at once.
                if (stuckInWallTimer > stats.timeStuckInWallBeforeMovingAway && fleeTarget)
                {
                    agent.SetDestination((fleeTarget.position - controlledPlayer.position) * 5f + controlledPlayer.position);
                    stuckInWallTimer = 0;
                    lastPos = controlledPlayer.position;
                    targetUpdatesLeftToSkip = stats.targetUpdatesToSkipAfterBeingStuckInWall;
                }
            }

            // The flag stops a new traversal coroutine from starting every frame while the agent
            // stays on the link; links are not crossed during the start countdown.
            if (!isTraversingOffMeshLink && agent.isOnOffMeshLink)
            {
                if (!PhotonGameController.instance.isInGameStartCountdown)
                {
                    StartCoroutine(TraverseOffMeshLink());
                }
            }
        }
    }

    /// <summary>
    /// Coroutine to move this character along the Navmesh offmeshlink it is currently on
    /// </summary>
    /// <returns></returns>
    IEnumerator TraverseOffMeshLink()
    {
        // Moves the transform straight to the link end at the agent's speed each frame.
        // MoveTowards lands exactly on endPos, which ends the loop; then the link is completed so
        // the agent resumes normal pathing.
        isTraversingOffMeshLink = true;
        Vector3 endPos = agent.currentOffMeshLinkData.endPos;
        while (controlledPlayer.position != endPos)
        {
            controlledPlayer.transform.position = Vector3.MoveTowards(controlledPlayer.position, endPos, agent.speed * Time.deltaTime);
            yield return null;
        }
        agent.CompleteOffMeshLink();
        isTraversingOffMeshLink = false;
    }

    /// <summary>
    /// Sends important game information and waits a few frames until the controlled player is spawned
    /// </summary>
    /// <returns></returns>
    private IEnumerator DelayedStartServer()
    {
        // These two frame waits happen before the half-second loop starts.
        yield return null; // wait for server to setup
        yield return null; // wait for synch of start data
        // Replaces the stored handle with the loop's, so the StopCoroutine calls in Start and
        // OnMasterClientChanged stop the running loop rather than this finished starter.
        infrequentUpdate = StartCoroutine(InfrequentUpdate());
    }

    private IEnumerator InfrequentUpdate()
    {
        // One WaitForSeconds instance is cached and reused for every iteration.
        WaitForSeconds wait = new WaitForSeconds(TARGET_UPDATE_TIME);
        yield return new WaitForSeconds(targetExtraInitialWait);
        while (true)
        {
            // The loop ends for good once the game ends; only Start or a master client change
            // starts it again.
            if (PhotonGameController.instance.isGameEnded)
            {
                yield break;
            }
            if (controlledPlayer != null)
            {
                UpdateTargets();
                if (currentPickup != null)
                {
                    // Below the configured health fraction, a held health pickup of any size is
                    // used right away; other pickup types are used by the range checks in
                    // UpdateTargets.
                    if (controlledPlayer.health / controlledPlayer.maxHealth < stats.maxHealthPercentToUseHealthPickup)
                    {
                        if (currentPickup.pickupType == Pickup.Types.HealthLarge || currentPickup.pickupType == Pickup.Types.HealthMedium || currentPickup.pickupType == Pickup.Types.HealthSmall)
                        {
                            UsePickup();
                        }
                    }
                }
            }
            yield return wait;
        }
    }

    /// <summary>
    /// Compares the id against every other controller, excluding this one, so a bot's own current
    /// id does not count as a clash.
    /// </summary>
    private bool IsIdUnique(int a_id)
    {
        for (int i = 0; i < instances.Count; i++)
        {
            if (instances[i] != this && instances[i].PlayerId == a_id)
            {
                return false;
            }
        }
        return true;
    }

    public override void OnDeath()
    {
        base.OnDeath();
        // The emote is chosen and sent only with probability onDeathEmoteChance.
        if (UnityEngine.Random.value < stats.onDeathEmoteChance)
        {
            int rand = UnityEngine.Random.Range(0, onDeathEmotes.Length);
            RpcAddEmote(onDeathEmotes[rand]);
        }

        if (TutorialManager.instance && TutorialManager.instance.step is TutorialStep_BlockBot)
        {
            StartCoroutine(DelayedRespawn());
        }

        // Outside the tutorial, or in its gameplay step, the bot respawns after respawnTime unless
        // the mode is battle royale, where death is final.
        if (!GameModeManager.instance.inTutorial || TutorialManager.instance.step is TutorialStep_Gameplay)
        {
            if (!GameModeManager.instance.inBattleRoyale)
            {
                StartCoroutine(DelayedRespawn());
            }
        }
    }

    private IEnumerator DelayedRespawn()
    {
        // Waits the current stats' respawn time, then hands the respawn to RespawnManager.
        yield return new WaitForSeconds(currentStats.respawnTime);
        RespawnManager.instance.Respawn(this);
    }

    /// <summary>
    /// Retrieves a direction to move the controlled Player.
    /// </summary>
    /// <returns></returns>
    public Vector3 GetMoveDirection()
    {
        // Movement comes from the NavMeshAgent destinations set in UpdateTargets, so this always
        // returns zero.
        return Vector3.zero;
    }


    #endregion //CALLBACK_FUNCTIONS
    #region PRIVATE_METHODS

    #endregion //PRIVATE_METHODS
    #region PUBLIC_METHODS

    //Dont update enemy targets every frame as its bob-ular intensive.
    private void UpdateTargets()
    {
        // Each call spends one skip from the count set after getting unstuck, so the escape path
        // survives that many updates.
        if (targetUpdatesLeftToSkip > 0)
        {
            targetUpdatesLeftToSkip--;
            return;
        }

        if (GameModeManager.instance.inSkillTryPlay)
        {
            return;
        }

        if (!agent.enabled)
        {
            return;
        }

        // OnTakeDeathWallDamage points the agent at the map centre, and this early return keeps
        // that destination for timeAfterDeathWallDamageToFocusCenter seconds.
        if (Time.time < lastTouchedDeathWallTime + stats.timeAfterDeathWallDamageToFocusCenter)
        {
            return;
        }


        // The previous targets are kept only to decide whether a rival now hidden in grass can
        // still be tracked.
        Player prevFleeTarget = fleeTarget;
        Killable prevAttackTarget = attackTarget;
        fleeTarget = null;
        attackTarget = null;
        pickupTarget = null;
        // Both limits start at the squared detection radius and shrink to the squared distance of
        // the nearest chosen attack and flee target, so each loop pass keeps only closer
        // candidates.
        float newTargetSearchDistance = stats.detectionDistance * stats.detectionDistance;
        float activeTargetSearchDistance = newTargetSearchDistance;
        Transform transform = controlledPlayer.transform;
        Vector3 position = transform.position;
        // Players found near a candidate group; they are skipped for the rest of this scan so the
        // bot avoids crowds.
        List<Player> deathWalledAffectedPlayers = new List<Player>();
        // The bot holding the flag treats every rival in range as a flee candidate.
        bool needsToFleeFromPlayer = Flag.playerHoldingFlag == controlledPlayer;
        for (int i = 0; i < Player.instances.Count; i++)
        {
            Player player = Player.instances[i];
            // Destroyed players are removed from the shared static list here, and the i-- keeps
            // the next entry from being skipped.
            if (!player)
            {
                Player.instances.RemoveAt(i);
                i--;
                continue;
            }
            if (player.controller == this)
                continue;
            if (player.controller.team == team && GameModeManager.instance.teamsEnabled)
            {
                continue;
            }
            if (player.isDead)
                continue;
            if (deathWalledAffectedPlayers.Contains(player))
                continue;
            // A rival counts if visible through grass, or if it was the previous attack or flee
            // target and a random roll lands at or below grassLoseTargetChance.
            if (!(player.grassHideable.IsVisibleToPlayer(controlledPlayer) || ((player == prevAttackTarget || player == prevFleeTarget) && Random.value <= stats.grassLoseTargetChance)))
            {
                continue;
            }

            Vector3 dirToPlayer = player.transform.position - position;
            float playerSqrMagnitude = dirToPlayer.sqrMagnitude;
            // Adds uniform noise of ±healthDetectionInaccuracy to the rival's health, so
            // fight-or-flee choices near the threshold vary between scans.
            float playerHealth = player.health + UnityEngine.Random.Range(-stats.healthDetectionInaccuracy, stats.healthDetectionInaccuracy);
            float healthDifference = controlledPlayer.health - playerHealth;
            // In the tutorial every rival is an attack candidate. Otherwise a rival must be closer
            // than the current best, the bot must not be holding the flag, and the bot must not be
            // outmatched, unless the rival has no input. For example, with own health 50, estimate
            // 80 and threshold 20, the difference is -30, so the bot flees.
            if (GameModeManager.instance.inTutorial || (playerSqrMagnitude < newTargetSearchDistance && !needsToFleeFromPlayer && (healthDifference > -healthDifferenceToFlee || !player.inputAllowed)))
            {
                // Counts other living players, of any team, within the group radius of the
                // candidate.
                List<Player> nearbyPlayers = new List<Player>();
                for (int j = 0; j < Player.instances.Count; j++)
                {
                    if (!Player.instances[j])
                    {
                        continue;
                    }
                    if (Player.instances[j].controller == this)
                        continue;
                    if (Player.instances[j].isDead)
                        continue;
                    if (Player.instances[j] == player)
                        continue;
                    if ((Player.instances[j].position - player.position).sqrMagnitude < sqrGroupCheckRadius)
                    {
                        nearbyPlayers.Add(Player.instances[j]);
                    }
                }

                // The candidate counts itself. For example, with groupCheckNumber 3 and two
                // neighbours, 2 + 1 ≥ 3, so the group is avoided and its members are skipped in
                // later passes.
                if (nearbyPlayers.Count + 1 >= stats.groupCheckNumber)
                {
                    deathWalledAffectedPlayers.AddRange(nearbyPlayers);
                }
                else
                {
                    newTargetSearchDistance = playerSqrMagnitude;
                    attackTarget = player;
                }
            }
            else if (playerSqrMagnitude < activeTargetSearchDistance && (healthDifference <= -healthDifferenceToFlee || needsToFleeFromPlayer))
            {
                activeTargetSearchDistance = playerSqrMagnitude;
                fleeTarget = player;
            }
        }

        // The bot flees only if the nearest threat is closer than the nearest attack target. With
        // no attack target the limit is still the full detection radius, so any flee target
        // qualifies.
        if (activeTargetSearchDistance < newTargetSearchDistance && fleeTarget)
        {
            needsToFleeFromPlayer = true;
        }
        if (!abilityComponent.bIsPerformingAbility)
        {
            if (!TutorialManager.instance.touchTutorialFire)
            {
                // Shield and spike pickups fire when either the nearest attack target or the
                // nearest flee target lies under this threshold. Limits left at the detection
                // radius pass only when the detection radius is below the threshold.
                float sqrMaxRangeToUseShield = controlledPlayer.scaledRadius + this.sqrMaxRangeToUseShield;

                if (newTargetSearchDistance < sqrMaxRangeToUseShield || activeTargetSearchDistance < sqrMaxRangeToUseShield)
                {
                    UsePickupIfOwned(Pickup.Types.Shield);
                    UsePickupIfOwned(Pickup.Types.Spike);
                }
                // Dash is only tied to the flee distance, so it is used to get away rather than to
                // close in.
                if (activeTargetSearchDistance < sqrMaxRangeToUseDash)
                {
                    UseAbilityIfOwned(Warrior.Ability.EAbilityType.Dash);
                }
                if (newTargetSearchDistance < sqrMaxRangeToUseSlam || activeTargetSearchDistance < sqrMaxRangeToUseSlam)
                {
                    UseAbilityIfOwned(Warrior.Ability.EAbilityType.Slam);
                }
                if (newTargetSearchDistance < sqrMaxRangeToUseSpin || activeTargetSearchDistance < sqrMaxRangeToUseSpin)
                {
                    UseAbilityIfOwned(Warrior.Ability.EAbilityType.SpinAttack);
                }
                if (newTargetSearchDistance < sqrMaxRangeToUseJumpAttack || activeTargetSearchDistance < sqrMaxRangeToUseJumpAttack)
                {
                    UseAbilityIfOwned(Warrior.Ability.EAbilityType.JumpAttack);
                }
                float attDot = 0;
                float fleeDot = 0;
                if (attackTarget)
                {
                    // Dividing the squared projection by the squared distance gives the squared
                    // cosine of the angle with its sign kept. For example, a target 45° ahead
                    // scores 0.5, and one directly behind scores -1.
                    attDot = Vector3.Dot(transform.forward, attackTarget.transform.position - position);
                    attDot = attDot * attDot / newTargetSearchDistance * (attDot > 0 ? 1 : -1);
                }
                if (fleeTarget)
                {
                    fleeDot = Vector3.Dot(transform.forward, fleeTarget.transform.position - position);
                    fleeDot = fleeDot * fleeDot / activeTargetSearchDistance * (fleeDot > 0 ? 1 : -1);
                }
                float lineDistance = -1;
                // Hook needs the target close enough and roughly ahead, and a raycast along the
                // facing direction over the target distance must find nothing on the masked
                // layers.
                if (newTargetSearchDistance < sqrMaxRangeToUseHook && attDot > this.stats.minDotAngleToUseHook)
                {
                    lineDistance = Mathf.Sqrt(newTargetSearchDistance);
                    if (!Physics.Raycast(position, transform.forward, lineDistance, 262656, QueryTriggerInteraction.Ignore))
                    {
                        UseAbilityIfOwned(Warrior.Ability.EAbilityType.Hook);
                    }
                }

                // Fireball prefers the attack target; the flee target is considered only when no
                // attack target passes, and both need a clear forward line.
                if (attackTarget && newTargetSearchDistance < sqrMaxRangeToUseFireball && attDot > this.stats.minDotAngleToUseFireball)
                {
                    if (lineDistance < 0)
                    {
                        lineDistance = Mathf.Sqrt(newTargetSearchDistance);
                    }
                    if (!Physics.Raycast(position, transform.forward, lineDistance, 262656, QueryTriggerInteraction.Ignore))
                    {
                        UseAbilityIfOwned(Warrior.Ability.EAbilityType.Fireball);
                    }
                }
                else if (fleeTarget && activeTargetSearchDistance < sqrMaxRangeToUseFireball && fleeDot > this.stats.minDotAngleToUseFireball)
                {
                    float fleeLineDistance = Mathf.Sqrt(activeTargetSearchDistance);
                    if (!Physics.Raycast(position, transform.forward, fleeLineDistance, 262656, QueryTriggerInteraction.Ignore))
                    {
                        UseAbilityIfOwned(Warrior.Ability.EAbilityType.Fireball);
                    }
                }
                // Bomb is thrown only inside a distance band, not too close and not too far, and
                // only at a target roughly ahead.
                if (attackTarget && newTargetSearchDistance > this.sqrMinRangeToUseBomb && newTargetSearchDistance < this.sqrMaxRangeToUseBomb && attDot > this.stats.minDotAngleToUseBomb)
                {
                    UsePickupIfOwned(Pickup.Types.Bomb);
                }
            }
        }
        // Nearest active pickup, searched only while none is held. In battle royale, pickups
        // inside the circular death wall are ignored.
        if (currentPickup == null)
        {
            float sqrPickupMinDist = Mathf.Infinity;
            for (int i = 0; i < Pickup.instances.Count; i++)
            {
                Pickup pickup = Pickup.instances[i];
                if (pickup && pickup.gameObject.activeSelf)
                {
                    Vector3 direction = pickup.position - position;
                    float sqrMag = direction.sqrMagnitude;
                    if (!GameModeManager.instance.inBattleRoyale || !CircleDeathWall.instance || !CircleDeathWall.instance.IsObjectInDeathWall(pickup.position, Player.collectPickupRadius))
                    {
                        if (sqrMag < sqrPickupMinDist)
                        {
                            pickupTarget = pickup;
                            sqrPickupMinDist = sqrMag;
                        }
                    }
                }
            }
        }

        // Pips are searched within twice the detection distance, but one is chosen only if it is
        // closer than the current attack target.
        NpcPip npcPip = null;
        if (!GameModeManager.instance.inBattleRoyale || GameModeManager.instance.inTEAM_5V5)
        {
            npcPip = LevelManager.GetClosestEntityToPositionInRadius(
                position,
                stats.detectionDistance * 2,
                LevelManager.GridEntities.NPC_PIP, null) as NpcPip;
            if (npcPip && !npcPip.isCollected)
            {
                Vector3 direction = npcPip.transform.position - position;
                float sqrMag = direction.sqrMagnitude;
                if (sqrMag < newTargetSearchDistance)
                {
                    newTargetSearchDistance = sqrMag;
                    attackTarget = npcPip;
                }
            }
        }

        // Plain NPCs are a fallback used only when no attack target, pickup or pip was found
        // outside battle royale.
        if (!attackTarget && !pickupTarget && !GameModeManager.instance.inBattleRoyale && (npcPip == null))
        {
            NPC npc = LevelManager.GetClosestEntityToPositionInRadius(
                position,
                stats.detectionDistance,
                LevelManager.GridEntities.NPC, null) as NPC;
            if (npc)
            {
                Vector3 direction = npc.transform.position - position;
                float sqrMag = direction.sqrMagnitude;
                if (sqrMag < newTargetSearchDistance)
                {
                    newTargetSearchDistance = sqrMag;
                    attackTarget = npc;
                }
            }
        }

        if (needsToFleeFromPlayer && fleeTarget != null && GameModeManager.instance.inBattleRoyale)
        {
            // Mirrors the threat through the bot's position. If that point is inside the death
            // wall, fleeing there would be fatal, so the bot fights the threat instead.
            Vector3 fleeDestination = 2 * controlledPlayer.position - fleeTarget.position;
            if (CircleDeathWall.instance && CircleDeathWall.instance.IsObjectInDeathWall(fleeDestination, controlledPlayer.scaledRadius))
            {
                needsToFleeFromPlayer = false;
                attackTarget = fleeTarget;
            }
        }

		// In 5v5 the bot never flees and attacks its flee target instead.
		if (needsToFleeFromPlayer && fleeTarget != null && GameModeManager.instance.inTEAM_5V5)
        {
            needsToFleeFromPlayer = false;
            attackTarget = fleeTarget;
        }

		// During the first magic-bomb countdown in 5v5, half the calls send the bot to a random
		// point within 5 units of the world origin and skip all other movement choices.
		if (GameModeManager.instance.inTEAM_5V5 && UnityEngine.Random.value > 0.5 && RefreshMagicBombCountdown.Instance.isFirshTimeCountDown())
        {
			var randomPoint = UnityEngine.Random.insideUnitCircle;
			Vector3 tempTarget = new Vector3(randomPoint.x, 0, randomPoint.y);
			agent.SetDestination(tempTarget * 5);
			return;
		}

        // A confirmed flee overrides the attack target.
        Killable target = needsToFleeFromPlayer && fleeTarget ? fleeTarget : attackTarget;
        if (target == null && pickupTarget == null)
        {
            // With nothing to chase, battle royale bots head to the centre and 5v5 bots wander
            // within 10 units of the origin. Others pick a random point within 10 units of
            // themselves, snapped to the NavMesh; if sampling fails, the old destination stays.
            if (GameModeManager.instance.inBattleRoyale)
            {
                agent.SetDestination(Helpers.Vec3Zero);
            }
            else
            {
                if (GameModeManager.instance.inTEAM_5V5)
                {
                    var randomPoint = UnityEngine.Random.insideUnitCircle;
                    Vector3 tempTarget = new Vector3(randomPoint.x, 0, randomPoint.y);
                    agent.SetDestination(tempTarget * 10);
                }
                else
                {
                    UnityEngine.AI.NavMeshHit pointPosition;

                    UnityEngine.Vector2 point = Random.insideUnitCircle;
                    Vector3 tempTarget = position + new Vector3(point.x, 0, point.y) * 10;
                    if (UnityEngine.AI.NavMesh.SamplePosition(tempTarget, out pointPosition, 10, 1))
                    {
                        agent.SetDestination(pointPosition.position);
                    }
                }
            }
        }
        else
        {
            if (target != null && pickupTarget == null)
            {
                if (needsToFleeFromPlayer)
                {
                    // Flee point is the threat mirrored through the bot. For example, self at
                    // (0,0,0) and threat at (3,0,4) give (-3,0,-4). A short downward ray on the
                    // masked layer finds a BotRedirectArea there, and its pointToDirectTo becomes
                    // the destination instead.
                    Vector3 dest = 2 * controlledPlayer.position - target.position;
                    if (Physics.Raycast(dest + new Vector3(0, 0.1f, 0), Vector3.down, out fleeAttemptHitResult, 0.2f, 32768, QueryTriggerInteraction.Collide))
                    {
                        dest = fleeAttemptHitResult.collider.GetComponent<BotRedirectArea>().pointToDirectTo.position;
                    }
                    agent.SetDestination(dest);
                }
                else
                {
                    if (Physics.Raycast(target.position + new Vector3(0, 0.1f, 0), Vector3.down, out fleeAttemptHitResult, 0.2f, 32768, QueryTriggerInteraction.Collide))
                    {
                        _ = fleeAttemptHitResult.collider.GetComponent<BotRedirectArea>().pointToDirectTo.position;
                    }
                    agent.SetDestination(target.position);
                }
            }
            else if (pickupTarget != null && target == null)
            {
                // In 5v5, half the time the bot goes for the pickup; otherwise it targets its own
                // position, or the redirect point if it stands in a redirect area.
                if (GameModeManager.instance.inTEAM_5V5)
                {
                    if (UnityEngine.Random.value > 0.5)
                    {
                        agent.SetDestination(pickupTarget.position);
                    }
                    else
                    {
                        Vector3 dest = controlledPlayer.position;
                        if (Physics.Raycast(dest + new Vector3(0, 0.1f, 0), Vector3.down, out fleeAttemptHitResult, 0.2f, 32768, QueryTriggerInteraction.Collide))
                        {
                            dest = fleeAttemptHitResult.collider.GetComponent<BotRedirectArea>().pointToDirectTo.position;
                        }
                        agent.SetDestination(dest);
                    }
                }
                else
                {
                    agent.SetDestination(pickupTarget.position);
                }
            }
            else
            {
                // With both a target and a pickup, a coin flip decides which to pursue on this
                // update.
                if (UnityEngine.Random.value > 0.5)
                {
                    if (needsToFleeFromPlayer)
                    {
                        Vector3 dest = 2 * controlledPlayer.position - target.position;
                        if (Physics.Raycast(dest + new Vector3(0, 0.1f, 0), Vector3.down, out fleeAttemptHitResult, 0.2f, 32768, QueryTriggerInteraction.Collide))
                        {
                            dest = fleeAttemptHitResult.collider.GetComponent<BotRedirectArea>().pointToDirectTo.position;
                        }
                        agent.SetDestination(dest);
                    }
                    else
                    {
                        if (Physics.Raycast(target.position + new Vector3(0, 0.1f, 0), Vector3.down, out fleeAttemptHitResult, 0.2f, 32768, QueryTriggerInteraction.Collide))
                        {
                            _ = fleeAttemptHitResult.collider.GetComponent<BotRedirectArea>().pointToDirectTo.position;
                        }
                        agent.SetDestination(target.position);
                    }
                }
                else
                {
                    agent.SetDestination(pickupTarget.position);
                }
            }
        }
    }

    /// <summary>
    /// While the tutorial is showing, any request performs ability 1. Otherwise nothing happens
    /// during the start grace period or while an ability is running, and a type held in neither
    /// slot is ignored.
    /// </summary>
    public void UseAbilityIfOwned(Warrior.Ability.EAbilityType a_type)
    {
        if (SaveGameManager.showTutorial)
        {
            abilityComponent.PerformDefaultAbility1(true);
            return;
        }

        if (Time.time < abilityStartTime)
        {
            return;
        }

        if(abilityComponent.bIsPerformingAbility)
        {
            return;
        }

        if (ability1 == a_type)
        {
            abilityComponent.PerformDefaultAbility1(true);
        }
        else if (ability2 == a_type)
        {
            abilityComponent.PerformDefaultAbility2(true);
        }
    }

    /// <summary>
    /// Uses the held pickup only if it matches the requested type; there is no effect with no
    /// pickup.
    /// </summary>
    public void UsePickupIfOwned(Pickup.Types a_type)
    {
        if (currentPickup != null && currentPickup.pickupType == a_type)
        {
            UsePickup();
        }
    }

    public override void OnKill(Controller a_killedPlayer, Player.DamageTypes a_damageType, byte a_killerLevel)
    {
        base.OnKill(a_killedPlayer, a_damageType, a_killerLevel);
        // Emotes after a kill with probability onKillEmoteChance.
        if (UnityEngine.Random.value < stats.onKillEmoteChance)
        {
            int rand = UnityEngine.Random.Range(0, onKillEmotes.Length);
            RpcAddEmote(onKillEmotes[rand]);
        }
    }

    public override void SetMovementLocked(bool a_locked)
    {
        base.SetMovementLocked(a_locked);
        // Locking disables the agent, which also stops the movement block in Update and makes
        // UpdateTargets return early.
        if (agent)
        {
            agent.enabled = !a_locked;
        }
    }

    /// <summary>
    /// Sends the bot toward the centre and starts the window during which UpdateTargets leaves that
    /// destination alone. Needs a spawned agent.
    /// </summary>
    public void OnTakeDeathWallDamage()
    {
        agent.SetDestination(Helpers.Vec3Zero);
        lastTouchedDeathWallTime = Time.time;
    }

    #endregion //PUBLIC_METHODS
    #region RPC


    public override void RpcAddEmote(byte a_emoteIndex)
    {
        base.RpcAddEmote(a_emoteIndex);
    }

    public override void SetLevel(int a_newLevel, bool a_resetXPAmount, bool a_keepHealthPercent = true)
    {
        base.SetLevel(a_newLevel, a_resetXPAmount, a_keepHealthPercent);
    }

    private void SetAbilitiesAndSkillsAndRunesForBot(byte a_ability1, byte a_ability2)
    {
        SetAbilitiesAndSkillsAndRunes(a_ability1, a_ability2, 0, 0, 1, 1, 1, 1, 1);
    }

    protected override void RpcOnDeath()
    {
        base.RpcOnDeath();
    }

    /// <summary>
    /// Stores the id, then signals that it is set through UniqueIdHasBeenSet.
    /// </summary>
    private void RPCUpdateBotId(int a_botId)
    {
        botId = a_botId;
        UniqueIdHasBeenSet();
    }

    public void RpcAssignNameString(string a_name)
    {

        // The stats bar may not exist yet, so the name is also stored in the field and the
        // GameObject name.
        if (this.statsBar != null)
        {
            this.statsBar.SetName(a_name);
        }

        this.playerNameString = a_name;

        this.gameObject.name = a_name;
    }

    protected override void RpcSetEquip(short a_colour, short a_weapon, short a_hat, short a_face, short a_tail, short a_podium, bool a_team, int a_profileLevel)
    {
        base.RpcSetEquip(a_colour, a_weapon, a_hat, a_face, a_tail, a_podium, a_team, a_profileLevel);
    }

    /// <summary>
    /// Gives a newly joined client the bot's existing id instead of generating a new one.
    /// </summary>
    public void RpcSendBotStateToNewJoiner(int a_id)
    {
        RPCUpdateBotId(a_id);
    }

    /// <summary>
    /// When this client becomes master, it restarts the coroutine chain. It then takes the current
    /// body's agent, enabling it only if input is allowed, animates the body even off-screen, and
    /// restarts the closest-player check.
    /// </summary>
    public void OnMasterClientChanged()
    {
        if (infrequentUpdate != null)
            StopCoroutine(infrequentUpdate);
        infrequentUpdate = StartCoroutine(DelayedStartServer());
        if (controlledPlayer != null)
        {
            agent = controlledPlayer.GetComponent<NavMeshAgent>();
            if (controlledPlayer.inputAllowed)
                agent.enabled = true;
            controlledPlayer.artContainer.artObject.playerAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            if (controlledPlayer.refreshClosestPlayerCoroutine != null)
                controlledPlayer.StopCoroutine(controlledPlayer.refreshClosestPlayerCoroutine);
            controlledPlayer.refreshClosestPlayerCoroutine = controlledPlayer.StartCoroutine(controlledPlayer.CheckForClosestPlayer());
        }
    }
    #endregion
}
