/*
 * Runs one body in a match: Update keeps it on the level grid, counts down stun and shield timers,
 * moves it, collects what it touches and applies battle royale wall damage. InitWithControllerID
 * must bind the controller first, because Update returns at once without one and most properties
 * read it. Melee hits come from a coroutine that calls OnAttackCheckContact, which calls
 * TakeDamage on enemies in reach. TakeDamage passes damage through scaling, blocking and defence,
 * and RpcSetHealth stores the result in tenths. A lethal result goes to OwningPlayerCallOnDeath,
 * and RpcOnDeath handles rewards and cleanup and waits for the death animation. Every body shares
 * the static instances list, the static tuning values and one static query buffer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The body a Controller plays with during a match: health, melee combo, blocking, stuns, pickups
/// and the death that hands control back to the controller. The whole match runs on this device,
/// so damage is applied where it is dealt.
/// </summary>
public class Player : Killable
{
    /// <summary>
    /// Sent as a byte; Hazard.EDamageSource uses the same values.
    /// </summary>
    public enum DamageTypes
    {
        None = 0,
        /// <summary>
        /// PlayerAttack is the only type scaled by attackDamageScale, and the only one that a
        /// Blocking body stops outright.
        /// </summary>
        PlayerAttack = 1,
        Fireball = 2,
        Hook = 3,
        /// <summary>
        /// A Bomb kill by the local player also advances the bomb-kill reward task and the second
        /// event task in RpcOnDeath.
        /// </summary>
        Bomb = 4,
        Slam = 5,
        Spike = 6,
        /// <summary>
        /// DeathWall is the only type that makes RpcSetHealth pass true to artContainer.OnHit.
        /// </summary>
        DeathWall = 7,
        JumpAttack = 8,
    }

    /// <summary>
    /// Starting lasts the level's block start delay, during which hits still land.
    /// </summary>
    public enum BlockState
    {
        /// <summary>
        /// Only Blocking changes incoming damage; NotBlocking and Starting let it through
        /// unchanged.
        /// </summary>
        NotBlocking,
        Starting,
        Blocking,
    }

    /// <summary>
    /// Awake adds each body and OnDestroy removes it, so a dead body stays listed until it is
    /// destroyed; loops over the list skip null and dead entries.
    /// </summary>
    public static List<Player> instances = new List<Player>();

    /// <summary>
    /// Compared squared against the distance to a pickup: with 1.5, a pickup counts once it is
    /// within 2.25 squared units.
    /// </summary>
    public static float collectPickupRadius = 1.5f;

    /// <summary>
    /// Overwritten by LoadTuning in every Awake, so 1 holds only until the first body wakes.
    /// </summary>
    public static float attackDamageScale = 1f;

    /// <summary>
    /// Each pip boost adds linearly per stat pip collected: a boost of 0.05 with 4 pips gives a
    /// multiplier of 1 + 0.05 × 4 = 1.2.
    /// </summary>
    static float statPipHealthBoost, statPipDamageBoost, statPipSizeBoost, statPipAttackRangeBoost;
    /// <summary>
    /// blockAbilityDamageMultiplier scales non-melee damage taken while Blocking, blockStunDuration
    /// is the stun given to a blocked attacker, and blockDuration is how long Blocking lasts.
    /// </summary>
    static float blockAbilityDamageMultiplier, blockStunDuration, blockDuration;
    /// <summary>
    /// Death wall damage is drawn between the min and the max once per tick; collectStatPipRadius
    /// is added to scaledRadius when the body reaches for stat pips.
    /// </summary>
    static float deathWallDamageMin, deathWallDamageMax, deathWallTickTime, collectStatPipRadius;

    /// <summary>
    /// The stats bar follows this anchor, or the body's position when no anchor is set.
    /// </summary>
    [SerializeField] Transform aboveHeadAnchor;
    /// <summary>
    /// Unscaled body radius; scaledRadius multiplies it by the x of scaleAmount.
    /// </summary>
    [SerializeField] float radius = 0.5f;
    [SerializeField] float deathAnimationDuration = 1f;
    /// <summary>
    /// A knockback's whole distance is spread over this time: a knockback of length 1 over 0.2 s
    /// moves the body at 5 units per second.
    /// </summary>
    [SerializeField] float knockbackDuration = 0.2f;
    /// <summary>
    /// With an attack lasting 0.8 s and a fraction of 0.5, the hit is checked 0.4 s in and the
    /// attack ends 0.4 s later.
    /// </summary>
    [Tooltip("Share of an attack's duration before its hit lands")]
    [SerializeField] float attackContactFraction = 0.5f;

    public Controller controller { get; private set; }
    public ArtContainer artContainer { get; private set; }
    public GrassHideable grassHideable { get; private set; }
    public Transform aboveHeadPFXParent { get { return aboveHeadAnchor; } }
    /// <summary>
    /// Null when no controller is bound, so callers check it before use.
    /// </summary>
    public StatsBar statsBar { get { return controller ? controller.statsBar : null; } }
    /// <summary>
    /// These read the bound controller and need InitWithControllerID to have run.
    /// </summary>
    public int level { get { return controller.level; } }
    public PlayerStats.LevelStats currentStats { get { return controller.currentStats; } }

    /// <summary>
    /// Can fall below zero on a lethal hit, and the short encoding keeps the negative value.
    /// </summary>
    public float health { get; private set; }

    public float maxHealth
    {
        get
        {
            // Infiniti uses a fixed health per row, Player for the local body and AI for any
            // other; other modes use the level's health.
            float baseHealth = GameModeManager.instance.inInfiniti
                ? dalratra.Singleton<InfinitiModeStats>.Instance.GetDataForKey(controller.isMe ? InfinitiModeStats.Row.Player : InfinitiModeStats.Row.AI).lockHealth
                : currentStats.health;
            // Only the local body gets the saved health bonus, read as a percentage: a bonus of 20
            // gives 1.2.
            float bonus = controller.isMe ? 1f + SaveGameManager.HealthBonus * 0.01f : 1f;
            // Example: base 100, rune 1.1, bonus 1.2 and a pip boost of 0.05 with 2 pips (1.1)
            // give 100 × 1.1 × 1.2 × 1.1 = 145.2.
            return baseHealth * controller.healthRuneMult * bonus * (1f + statPipHealthBoost * controller.statPipsCollected);
        }
    }

    /// <summary>
    /// Below zero the level's own share applies; otherwise this share of the level's XP is given
    /// to the killer.
    /// </summary>
    public float xpPercentToGiveOnDeathOverride = -1f;

    /// <summary>
    /// Read only for the local body in Move; Disable zeroes it.
    /// </summary>
    public Vector3 moveDirection;
    /// <summary>
    /// Zero means no attack is running; while it is nonzero Attack refuses and Move does not turn
    /// the body.
    /// </summary>
    public int currentAttackNumber;
    public GameObject m_crownObj;

    /// <summary>
    /// Refreshed every 0.2 s by CheckForClosestPlayer, and can hold a crate as well as a player.
    /// </summary>
    public LevelManager.IGridItem closestPlayer { get; private set; }
    public Coroutine refreshClosestPlayerCoroutine;

    public bool stunPFXPlaying { get; private set; }
    /// <summary>
    /// Mirrors superArmor, which PlaySpinAttack sets and ResetSuperArmor clears.
    /// </summary>
    public bool immuneToDisablesFromOthers { get { return superArmor; } }
    public BlockState blockState { get; private set; }

    /// <summary>
    /// Set only by a full Disable; it stops movement, attacks and the death wall is unaffected.
    /// </summary>
    internal bool isDisabled;
    /// <summary>
    /// Consumed once by ThrowFireballOrHookFromAnim, which resets it to NONE;
    /// PlayFireballOrHookStartPFX reads it to pick the effect.
    /// </summary>
    internal Warrior.Ability.EAbilityType pendingThrow;
    /// <summary>
    /// A Time.time value; the defender's OnAttackBlocked sets it, and Attack refuses until it has
    /// passed.
    /// </summary>
    internal float attacksDisabledUntil;

    /// <summary>
    /// Example: a level scale of 1 with a size boost of 0.1 and 3 pips gives 1 × 1.3 = 1.3 on every
    /// axis.
    /// </summary>
    public Vector3 scaleAmount { get { return currentStats.scale * (1f + statPipSizeBoost * controller.statPipsCollected); } }
    /// <summary>
    /// Uses only the x of scaleAmount: radius 0.5 at scale 1.3 gives 0.65.
    /// </summary>
    public float scaledRadius { get { return radius * scaleAmount.x; } }

    bool m_inputAllowed = true;
    /// <summary>
    /// A bot's navmesh agent only runs while its input is allowed and its movement is unlocked.
    /// </summary>
    public bool inputAllowed
    {
        get { return m_inputAllowed; }
        set
        {
            m_inputAllowed = value;
            if (agent && controller)
            {
                // The agent runs only when input is allowed and movement is unlocked, so setting
                // true while movement is locked still leaves it off.
                agent.enabled = value && !controller.movementLocked;
            }
        }
    }

    /// <summary>
    /// Null on bodies without a NavMeshAgent; every use checks it first.
    /// </summary>
    NavMeshAgent agent;
    /// <summary>
    /// Move measures travel against this, which catches agent-driven movement too, for bot facing
    /// and the run animation.
    /// </summary>
    Vector3 lastPosition;
    /// <summary>
    /// The animator's run state is set only when this changes.
    /// </summary>
    bool wasRunning;

    int lastAttackNumber;
    /// <summary>
    /// Far in the past, so the first attack is outside any combo window and starts at attack 1.
    /// </summary>
    float lastAttackEndTime = -1000f;
    /// <summary>
    /// Limits OnAttackCheckContact to one run per attack, whether the coroutine or an animation
    /// event calls it first.
    /// </summary>
    bool contactChecked;
    /// <summary>
    /// Non-null while an attack runs; AttackRoutine clears it at its end and RpcOnDeath stops and
    /// clears it.
    /// </summary>
    Coroutine attackRoutine;
    /// <summary>
    /// True between OnHurt4Begin and OnHurt4Finish, during which Attack refuses.
    /// </summary>
    bool isHurt;

    /// <summary>
    /// Clamped to 0..1 in TakeDamage, where it removes that share of the damage.
    /// </summary>
    float attackDefence;
    bool superArmor;
    /// <summary>
    /// Counts down only while stunPFXPlaying is true.
    /// </summary>
    float stunTimeLeft;
    /// <summary>
    /// While positive, TakeDamage ignores all damage.
    /// </summary>
    float shieldTimeLeft;
    float dashTimeLeft;
    public bool isDashing { get; private set; }
    /// <summary>
    /// Set by AddAttack3Move; the lunge is added on top of any other velocity while its time lasts.
    /// </summary>
    float lungeTimeLeft, lungeSpeed;
    float knockbackTimeLeft;
    Vector3 knockbackVelocity;
    /// <summary>
    /// Reset to 0 whenever the body is outside the wall, so the first frame inside deals a tick at
    /// once.
    /// </summary>
    float deathWallTimer;
    Coroutine blockRoutine;
    /// <summary>
    /// Only one scale lerp runs; a new one stops the old.
    /// </summary>
    Coroutine scaleRoutine;
    /// <summary>
    /// Makes OnDeathAnimationComplete act once, whoever calls it first.
    /// </summary>
    bool deathAnimationCompleted;

    /// <summary>
    /// One buffer shared by every body's Collect, refilled by each grid query, so its contents hold
    /// only until the next query.
    /// </summary>
    static List<LevelManager.IGridItem> nearbyItems = new List<LevelManager.IGridItem>();

    static void LoadTuning()
    {
        // Runs on every Awake, so all bodies share the latest DefaultVariables values.
        DefaultVariables variables = dalratra.Singleton<DefaultVariables>.Instance;
        attackDamageScale = variables.GetFloat(StaticStrings.VariablesKeys.attackDamageMultiplier);
        statPipHealthBoost = variables.GetFloat(StaticStrings.VariablesKeys.statPipHealthBoost);
        statPipDamageBoost = variables.GetFloat(StaticStrings.VariablesKeys.statPipDamageBoost);
        statPipSizeBoost = variables.GetFloat(StaticStrings.VariablesKeys.statPipSizeBoost);
        statPipAttackRangeBoost = variables.GetFloat(StaticStrings.VariablesKeys.statPipAttackRangeBoost);
        blockAbilityDamageMultiplier = variables.GetFloat(StaticStrings.VariablesKeys.blockAbilityDamageMultiplier);
        blockStunDuration = variables.GetFloat(StaticStrings.VariablesKeys.blockStunDuration);
        blockDuration = variables.GetFloat(StaticStrings.VariablesKeys.BlockDuration);
        deathWallDamageMin = variables.GetFloat(StaticStrings.VariablesKeys.deathWallDamageMin);
        deathWallDamageMax = variables.GetFloat(StaticStrings.VariablesKeys.deathWallDamageMax);
        deathWallTickTime = variables.GetFloat(StaticStrings.VariablesKeys.deathWallTickTime);
        collectStatPipRadius = variables.GetFloat(StaticStrings.VariablesKeys.collectStatPipRadius);
    }

    /// <summary>
    /// Fixed point with one decimal, e.g. 123.46 is sent as 1235; negative health survives.
    /// </summary>
    public static short SmallFloatToShort(float a_value)
    {
        // Example: 123.46 × 10 = 1234.6 rounds to 1235; -5.04 becomes -50. The clamp limits values
        // to about ±3276.7.
        return (short)Mathf.Clamp(Mathf.Round(a_value * 10f), short.MinValue, short.MaxValue);
    }

    public static float ShortToSmallFloat(short a_value)
    {
        // 1235 becomes 123.5, so health keeps only one decimal after each round trip.
        return a_value * 0.1f;
    }

    /// <summary>
    /// Linear search; returns null when no live body with a controller has that id.
    /// </summary>
    public static Player GetPlayerFromIndex(int a_playerId)
    {
        for (int i = 0; i < instances.Count; i++)
        {
            // Destroyed bodies and bodies without a controller are skipped.
            if (instances[i] && instances[i].controller && instances[i].controller.PlayerId == a_playerId)
            {
                return instances[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Points the leader indicator at the given player's stats bar, tinted by team when teams
    /// are on.
    /// </summary>
    public static void UpdateLeaderIndicator(int a_playerId)
    {
        Controller leader = Controller.GetControllerFromIndex(a_playerId);
        if (!leader || !leader.statsBar || !LeaderIndicator.instance)
        {
            return;
        }
        // Without teams the tint argument is null; with teams it is whether the leader is friendly
        // to the local player.
        LeaderIndicator.instance.SetLeadersTransform(leader.statsBar.GetMainRectTransform(),
            GameModeManager.instance.teamsEnabled ? leader.IsFriendlyToLocalPlayer() : (bool?)null);
    }

    protected override void Awake()
    {
        base.Awake();
        // Loaded before this body joins instances, so static tuning is set before any other body
        // can hit it.
        LoadTuning();
        instances.Add(this);
        artContainer = GetComponentInChildren<ArtContainer>();
        grassHideable = GetComponent<GrassHideable>();
        // Cached once; the agent is read by the inputAllowed setter and SetNetTransformEnabled.
        agent = GetComponent<NavMeshAgent>();
    }

    /// <summary>
    /// In the tutorial's fireball step the bot's fireball carries a trigger sphere: its touching the
    /// local body holds the fireball there and ends the step.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        // Only the local body reacts, and only to a collider that carries a Fireball.
        if (controller && controller.isMe && other.GetComponent<Fireball>() != null)
        {
            TutorialManager.instance.touchTutorialFire = true;
        }
    }

    void OnDestroy()
    {
        // Also removed from the grid here, although RpcOnDeath already removes a body that died.
        instances.Remove(this);
        LevelManager.RemoveEntity(LevelManager.GridEntities.PLAYER, this);
    }

    /// <summary>
    /// Binds this body to its controller at once, because SpawnPlayer returns the controller's
    /// controlledPlayer right after this call.
    /// </summary>
    public void InitWithControllerID(int a_playerId)
    {
        // Bound before anything else, because every line below reads controller or its stats.
        controller = Controller.GetControllerFromIndex(a_playerId);
        controller.controlledPlayer = this;
        controller.ResetStateAll();

        // Needs the controller's level stats, so it comes after the binding and ResetStateAll.
        health = maxHealth;
        // Set at once rather than lerped, so a new body appears at full size.
        transform.localScale = scaleAmount;
        // Bots always get input; the local body gets it only while its movement is unlocked, the
        // same rule EndStun uses.
        inputAllowed = !controller.isMe || !controller.movementLocked;

        controller.ReparentPFX(true);
        controller.ResetPFXLayersForBush();
        controller.RefreshBlob(controller.equip);
        SetPFXColorBasedOnTeam();

        if (statsBar)
        {
            statsBar.gameObject.SetActive(true);
            // The bar is reset to full health and the controller's current level and XP.
            statsBar.ResetBar(health, level, controller.xp, currentStats.xp);
            statsBar.SetStatPipsCollected(controller.statPipsCollected, false);
            UpdateStatsBarPosition();
        }

        if (controller.isMe && CameraLerp.instance)
        {
            CameraLerp.instance.SnapToPosition();
        }

        // Registered on the grid and given a starting lastPosition so the first Move sees no
        // travel.
        LevelManager.UpdatePos(LevelManager.GridEntities.PLAYER, this);
        lastPosition = position;
        // The handle is kept so the refresh can be stopped from outside.
        refreshClosestPlayerCoroutine = StartCoroutine(CheckForClosestPlayer());
    }

    void Update()
    {
        if (!controller)
        {
            return;
        }
        // The bar is placed before the death check; after death the bar is hidden, so
        // UpdateStatsBarPosition does nothing.
        UpdateStatsBarPosition();
        if (isDead)
        {
            return;
        }

        float deltaTime = Time.deltaTime;
        // The grid gets the position from before this frame's move.
        LevelManager.UpdatePos(LevelManager.GridEntities.PLAYER, this);
        UpdateTimers(deltaTime);
        Move(deltaTime);

        if (!PhotonGameController.instance.isGameEnded)
        {
            // Collecting stops once the game has ended.
            Collect();
        }
        if (GameModeManager.instance.inBattleRoyale)
        {
            // Death wall damage exists only in battle royale.
            UpdateDeathWall(deltaTime);
        }
    }

    void UpdateStatsBarPosition()
    {
        if (statsBar && statsBar.gameObject.activeSelf)
        {
            // The bar is placed in HUD canvas coordinates of the point above the head.
            statsBar.transform.localPosition = Helpers.WorldToCanvas(aboveHeadAnchor ? aboveHeadAnchor.position : position);
        }
    }

    void UpdateTimers(float a_deltaTime)
    {
        if (stunPFXPlaying)
        {
            // Stun and shield count down independently; EndStun restores input when the stun runs
            // out.
            stunTimeLeft -= a_deltaTime;
            if (stunTimeLeft <= 0f)
            {
                EndStun();
            }
        }
        if (shieldTimeLeft > 0f)
        {
            shieldTimeLeft -= a_deltaTime;
            if (shieldTimeLeft <= 0f)
            {
                // Only the effect is hidden here; the shield already stops blocking damage once
                // the timer is at or below zero.
                controller.shieldPFX.SetActive(false);
            }
        }
    }

    float MoveSpeed
    {
        get
        {
            float bonus = controller.isMe ? 1f + SaveGameManager.SpeedBonus * 0.01f : 1f;
            // Example: a move speed of 5 with a speed bonus of 10 (1.1) and all multipliers at 1
            // gives 5.5 units per second.
            return currentStats.moveSpeed * controller.usingAbilitySpeedMult * controller.pickupSpeedMult * controller.moveSpeedRuneMult * bonus;
        }
    }

    /// <summary>
    /// The local body moves by its move direction; a bot's body is moved by its navmesh agent and
    /// turned toward where it went.
    /// </summary>
    void Move(float a_deltaTime)
    {
        Vector3 velocity = Vector3.zero;
        if (isDashing)
        {
            // During a dash the local body runs forward at MoveSpeed, which StartDash raised
            // through usingAbilitySpeedMult; a bot's velocity stays zero here, since its agent
            // moves it.
            dashTimeLeft -= a_deltaTime;
            if (controller.isMe)
            {
                velocity = transform.forward * MoveSpeed;
            }
            if (dashTimeLeft <= 0f)
            {
                // The dash ends after this frame's movement once its time is used up.
                StopDash();
            }
        }
        else if (controller.isMe && inputAllowed && !isDisabled && !controller.movementLocked && moveDirection != Vector3.zero)
        {
            // Turning by input happens only between attacks, so the aim set by FaceClosestTarget
            // holds during a hit.
            velocity = moveDirection * MoveSpeed;
            if (currentAttackNumber == 0)
            {
                transform.rotation = Quaternion.LookRotation(moveDirection);
            }
        }
        if (lungeTimeLeft > 0f)
        {
            lungeTimeLeft -= a_deltaTime;
            // Lunge and knockback apply to bots too and add to any input velocity.
            velocity += transform.forward * lungeSpeed;
        }
        if (knockbackTimeLeft > 0f)
        {
            knockbackTimeLeft -= a_deltaTime;
            velocity += knockbackVelocity;
        }
        if (velocity != Vector3.zero)
        {
            // The result is flattened onto y = 0, the ground plane.
            transform.position = Helpers.RemoveYComponent(transform.position + velocity * a_deltaTime);
        }

        Vector3 travelled = Helpers.RemoveYComponent(position - lastPosition);
        // Bots turn only after moving more than 0.01 units in a frame, which keeps tiny shifts
        // from spinning them.
        if (!controller.isMe && currentAttackNumber == 0 && travelled.sqrMagnitude > 0.0001f)
        {
            transform.rotation = Quaternion.LookRotation(travelled);
        }
        // Any travel at all counts as running.
        bool running = travelled.sqrMagnitude > 0f;
        if (running != wasRunning)
        {
            wasRunning = running;
            // The run state is sent only when it changes.
            artContainer.SetMoveSpeed(running);
        }
        lastPosition = position;
    }

    #region Collecting

    /// <summary>
    /// Pickups are taken within collectPickupRadius, pellets and pips on touch, and pellets inside
    /// the magnet range are pulled in first.
    /// </summary>
    void Collect()
    {
        for (int i = 0; i < Pickup.instances.Count; i++)
        {
            Pickup pickup = Pickup.instances[i];
            // Inactive pickups are skipped, and the distance is compared squared against
            // collectPickupRadius.
            if (pickup && pickup.gameObject.activeSelf && (pickup.position - position).sqrMagnitude < collectPickupRadius * collectPickupRadius)
            {
                CollectPickup(pickup);
            }
        }

        float magnetRange = currentStats.magnetRange * controller.magnetRuneMult;
        // The query radius is the larger of the magnet range and the body radius, so touching
        // pellets are found even with no magnet.
        LevelManager.GetEntitiesInRadiusOfPosition(position, Mathf.Max(magnetRange, scaledRadius), LevelManager.GridEntities.NPC, ref nearbyItems);
        for (int i = 0; i < nearbyItems.Count; i++)
        {
            NPC npc = nearbyItems[i] as NPC;
            if (!npc || npc.isDead || !npc.canBeAbsorbed)
            {
                continue;
            }
            if ((npc.position - position).sqrMagnitude < scaledRadius * scaledRadius)
            {
                // Pellets inside the body radius are eaten; the rest move toward it at
                // magnetPullSpeed per second and are eaten once they are inside.
                EatNPC(npc);
            }
            else
            {
                npc.transform.position = Vector3.MoveTowards(npc.position, position, currentStats.magnetPullSpeed * Time.deltaTime);
            }
        }

        LevelManager.GetEntitiesInRadiusOfPosition(position, scaledRadius, LevelManager.GridEntities.NPC_PIP, ref nearbyItems);
        for (int i = 0; i < nearbyItems.Count; i++)
        {
            NpcPip pip = nearbyItems[i] as NpcPip;
            if (pip && !pip.isCollected && pip.canBeAbsorbed)
            {
                // XP is added here before the master client collects the pip.
                controller.SetXP(controller.xp + pip.xpGain);
                pip.CollectOnMasterClient(controller.PlayerId);
            }
        }

        // Stat pips are reached a little further out, by collectStatPipRadius beyond the body
        // radius.
        LevelManager.GetEntitiesInRadiusOfPosition(position, scaledRadius + collectStatPipRadius, LevelManager.GridEntities.STAT_PIP, ref nearbyItems);
        for (int i = 0; i < nearbyItems.Count; i++)
        {
            StatPip pip = nearbyItems[i] as StatPip;
            if (pip && !pip.isCollected && pip.canBeAbsorbed)
            {
                pip.CollectOnMasterClient(controller.PlayerId);
            }
        }
    }

    /// <summary>
    /// Flags and magic bombs are carried at once; other pickups need a free pickup slot.
    /// </summary>
    void CollectPickup(Pickup a_pickup)
    {
        switch (a_pickup.pickupType)
        {
            case Pickup.Types.Flag:
                Flag.OnCollectedLocal(this, Time.time);
                controller.flagHeldPFX.SetActive(true);
                break;
            case Pickup.Types.MagicBomb:
                MagicBomb.OnCollectedLocal(this, Time.time);
                break;
            default:
                if (!controller.TryPickupItem(a_pickup))
                {
                    // Without a free slot the pickup is not collected and stays for a later frame.
                    return;
                }
                break;
        }
        // Reached for flags, magic bombs and any pickup that took a slot.
        a_pickup.Collect(controller);
    }

    void EatNPC(NPC a_npc)
    {
        // Eating counts the pellet, adds its XP and heal, then asks the master client to kill it.
        controller.npcsEaten++;
        controller.SetXP(controller.xp + a_npc.xpGain);
        // Healing uses speed index 0 and does nothing when the body is dead or the gain is zero.
        AddHealth(a_npc.healthGain, 0);
        if (controller.isMe)
        {
            if (GameModeManager.instance.inTutorial)
            {
                if (TutorialManager.instance)
                {
                    TutorialManager.instance.OnNPCCollected();
                }
            }
            else
            {
                // Achievements count the pellet's XP outside the tutorial; the tutorial only
                // counts the collection.
                AchievementManager.OnNPCCollected((uint)a_npc.xpGain);
            }
        }
        a_npc.KillOnMasterClient(controller.PlayerId);
    }

    /// <summary>
    /// Keeps closestPlayer on the nearest visible enemy or crate within the auto-face radius.
    /// </summary>
    public IEnumerator CheckForClosestPlayer()
    {
        // One wait object is reused for every loop.
        WaitForSeconds wait = new WaitForSeconds(0.2f);
        while (true)
        {
            if (!isDead)
            {
                // While dead the last target is kept, not cleared.
                closestPlayer = FindClosestTarget(AutoFaceRadius);
            }
            yield return wait;
        }
    }

    float AutoFaceRadius
    {
        get
        {
            // Infiniti takes the auto-face radius from its Player or AI row; other modes use the
            // level's value.
            return GameModeManager.instance.inInfiniti
                ? dalratra.Singleton<InfinitiModeStats>.Instance.GetDataForKey(controller.isMe ? InfinitiModeStats.Row.Player : InfinitiModeStats.Row.AI).autoFaceRadius
                : currentStats.autoFaceRadius;
        }
    }

    LevelManager.IGridItem FindClosestTarget(float a_radius)
    {
        // Players are filtered by IsNotATarget and this body is passed to the query; crates are
        // not filtered.
        LevelManager.IGridItem target = LevelManager.GetClosestEntityToPositionInRadius(position, a_radius, LevelManager.GridEntities.PLAYER, this, IsNotATarget);
        LevelManager.IGridItem crate = LevelManager.GetClosestEntityToPositionInRadius(position, a_radius, LevelManager.GridEntities.CRATE, null);
        // A crate wins only when strictly closer, so a tie goes to the player.
        if (crate != null && (target == null || (crate.position - position).sqrMagnitude < (target.position - position).sqrMagnitude))
        {
            target = crate;
        }
        return target;
    }

    bool IsNotATarget(LevelManager.IGridItem a_item)
    {
        Player other = a_item as Player;
        // Returns true to exclude: dead, friendly or hidden in grass from this body.
        return other.isDead || !IsEnemy(other) || !other.grassHideable.IsVisibleToPlayer(this);
    }

    bool IsEnemy(Player a_other)
    {
        // The controller check also rejects another body of the same controller; with teams on,
        // teammates are not enemies.
        return a_other != this && a_other.controller != controller
            && (!GameModeManager.instance.teamsEnabled || a_other.controller.team != controller.team);
    }

    #endregion

    #region Attacking

    public void Attack()
    {
        // Zero means no forced number, so the combo picks the hit.
        Attack(0);
    }

    /// <summary>
    /// Starts the next hit of the combo: within the level's combo loss time after the last hit the
    /// combo moves on, up to attack 4, otherwise it restarts at attack 1. A forced number picks the
    /// hit instead.
    /// </summary>
    public void Attack(int a_forcedAttackNumber)
    {
        // Each guard stops a new attack, including a block penalty still running.
        if (isDead || isDisabled || stunPFXPlaying || isHurt || currentAttackNumber != 0 || attackRoutine != null
            || Time.time < attacksDisabledUntil)
        {
            return;
        }

        int attackNumber = a_forcedAttackNumber;
        if (attackNumber <= 0)
        {
            // Example: within the window after attack 2 comes 2 % 4 + 1 = 3, after attack 4 comes
            // 1; outside the window it is 1.
            attackNumber = Time.time - lastAttackEndTime <= currentStats.comboLossDuration ? lastAttackNumber % 4 + 1 : 1;
        }
        // The body turns first, so the hit and its knockback point at the target.
        FaceClosestTarget();
        attackRoutine = StartCoroutine(AttackRoutine(attackNumber));
    }

    void FaceClosestTarget()
    {
        LevelManager.IGridItem target = FindClosestTarget(AutoFaceRadius);
        if (target != null)
        {
            Vector3 toTarget = Helpers.RemoveYComponent(target.position - position);
            if (toTarget != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(toTarget);
            }
        }
    }

    /// <summary>
    /// The hit lands part way through the attack; the animation events, where they run, land it
    /// no earlier than they would.
    /// </summary>
    IEnumerator AttackRoutine(int a_attackNumber)
    {
        // Reset per attack so this attack's hit check can run once.
        contactChecked = false;
        lastAttackNumber = currentAttackNumber = a_attackNumber;
        artContainer.SetAnimTrigger("Attack" + a_attackNumber);
        artContainer.OnAttackBegin(a_attackNumber);
        float duration = AttackDuration(a_attackNumber);
        yield return new WaitForSeconds(duration * attackContactFraction);
        // Does nothing if an animation event already ran the check for this attack.
        OnAttackCheckContact(a_attackNumber);
        yield return new WaitForSeconds(duration * (1f - attackContactFraction));
        artContainer.OnAttackFinish(a_attackNumber);
        attackRoutine = null;
        // Clearing attackRoutine before OnAttackAnimationFinished lets the next attack start and
        // the combo timer begin now.
        OnAttackAnimationFinished();
    }

    float AttackDuration(int a_attackNumber)
    {
        float speed;
        switch (a_attackNumber)
        {
            case 2: speed = currentStats.attackSpeed2; break;
            case 3: speed = currentStats.attackSpeed3; break;
            case 4: speed = currentStats.attackSpeed4; break;
            default: speed = currentStats.attackSpeed1; break;
        }
        // Example: an animation duration of 1 at speed 2 with rune 1 lasts 0.5 s; the floor of
        // 0.01 keeps a zero speed from dividing by zero.
        return currentStats.attackAnimationDurations / Mathf.Max(speed * controller.attackSpeedRuneMult, 0.01f);
    }

    /// <summary>
    /// Numbers outside 1 to 4 use attack 1's range, as LevelStats.Damage does.
    /// </summary>
    public float scaledAttackRange(int a_attackNumber)
    {
        float range;
        switch (a_attackNumber)
        {
            case 2: range = currentStats.attackRange2; break;
            case 3: range = currentStats.attackRange3; break;
            case 4: range = currentStats.attackRange4; break;
            default: range = currentStats.attackRange1; break;
        }
        // Example: range 2 with a range boost of 0.05 and 4 pips gives 2 × 1.2 = 2.4.
        return range * (1f + statPipAttackRangeBoost * controller.statPipsCollected);
    }

    float AttackDamage(int a_attackNumber)
    {
        float bonus = controller.isMe ? 1f + SaveGameManager.DamageBonus * 0.01f : 1f;
        // Level damage times rune, the local body's saved damage bonus and the pip damage boost.
        return currentStats.Damage(a_attackNumber) * controller.damageRuneMult * bonus * (1f + statPipDamageBoost * controller.statPipsCollected);
    }

    /// <summary>
    /// Hits every enemy and crate within reach once per attack.
    /// </summary>
    public void OnAttackCheckContact(int a_attackNumber)
    {
        if (contactChecked || isDead)
        {
            return;
        }
        // Set before any damage, so a call made during this one does nothing.
        contactChecked = true;
        controller.PlayAttackPFX(a_attackNumber);

        float range = scaledAttackRange(a_attackNumber);
        float damage = AttackDamage(a_attackNumber);
        for (int i = 0; i < instances.Count; i++)
        {
            Player other = instances[i];
            if (!other || other.isDead || !IsEnemy(other))
            {
                continue;
            }
            Vector3 toOther = Helpers.RemoveYComponent(other.position - position);
            // Reach is measured on the ground plane and includes the target's radius.
            float reach = range + other.scaledRadius;
            if (toOther.sqrMagnitude < reach * reach)
            {
                // The knockback points away from the attacker with a length of slideAmount; it is
                // zero when the bodies overlap exactly.
                Vector3 knockback = toOther == Vector3.zero ? Vector3.zero : toOther.normalized * currentStats.slideAmount;
                other.TakeDamage(damage, controller, DamageTypes.PlayerAttack, knockback, a_attackNumber);
            }
        }
        for (int i = 0; i < StatPipCrate.instances.Count; i++)
        {
            StatPipCrate crate = StatPipCrate.instances[i];
            // Crates use a fixed hit radius and their distance is not flattened.
            float reach = range + StatPipCrate.hitRadius;
            if (crate && !crate.isDead && (crate.position - position).sqrMagnitude < reach * reach)
            {
                crate.TakeDamage(damage, controller, DamageTypes.PlayerAttack);
            }
        }
    }

    /// <summary>
    /// The jump attack damages and stuns enemies inside its cone.
    /// </summary>
    public void OnJumpAttackCheckContact()
    {
        if (isDead)
        {
            return;
        }
        JumpAttackAbilityStats stats = dalratra.Singleton<JumpAttackAbilityStats>.Instance;
        // Stat rows are indexed from 0, so ability level 1 reads row 0.
        int statLevel = controller.abilityLevel - 1;
        // The meta modifier is a percentage: a modifier of 20 gives 1.2 times the row's damage.
        float damage = stats.Damage(statLevel) * (1f + 0.01f * controller.GetAbilityMetaLevelModifier(Warrior.Ability.EAbilityType.JumpAttack));
        // The cone is split around forward: a 90 degree cone allows 45 degrees either side.
        float halfAngle = stats.Angle(statLevel) * 0.5f;
        for (int i = 0; i < instances.Count; i++)
        {
            Player other = instances[i];
            if (!other || other.isDead || !IsEnemy(other))
            {
                continue;
            }
            Vector3 toOther = Helpers.RemoveYComponent(other.position - position);
            float reach = stats.Radius(statLevel) + other.scaledRadius;
            if (toOther.sqrMagnitude < reach * reach && Vector3.Angle(transform.forward, toOther) <= halfAngle)
            {
                other.TakeDamage(damage, controller, DamageTypes.JumpAttack);
                // The stun is skipped by Stun itself for a target ignoring disables from others.
                other.Stun(this, stats.StunDuration(statLevel));
                if (controller.isMe && !GameModeManager.instance.inTutorial)
                {
                    AchievementManager.OnPlayerHitWithAbility(Warrior.Ability.EAbilityType.JumpAttack);
                }
            }
        }
    }

    public void OnAttackAnimationFinished()
    {
        currentAttackNumber = 0;
        // Starts the combo window that Attack compares against.
        lastAttackEndTime = Time.time;
    }

    public void AddAttack3Move(float a_speed, float a_duration)
    {
        // The lunge speed is added along forward in Move until the duration runs out.
        lungeSpeed = a_speed;
        lungeTimeLeft = a_duration;
    }

    public void OnHurt4Begin()
    {
        isHurt = true;
    }

    public void OnHurt4Finish()
    {
        isHurt = false;
    }

    #endregion

    #region Abilities

    internal void StartDash(float a_speedMult, float a_duration)
    {
        isDashing = true;
        dashTimeLeft = a_duration;
        // The raised speed multiplier is what makes the local dash faster in Move.
        controller.SetUsingAbilitySpeedMult(this, a_speedMult);
        if (artContainer.boostTrail)
        {
            artContainer.boostTrail.ShowOrHide(true);
        }
        if (controller.DashSkillEffectSwitch)
        {
            // The dash effect is created as a child, so it moves with the body.
            Instantiate(Resources.Load(controller.DashEffectPathName) as GameObject, transform, false);
        }
    }

    internal void StopDash()
    {
        // Repeated calls do nothing, so RpcOnDeath and Disable can both call it.
        if (!isDashing)
        {
            return;
        }
        isDashing = false;
        dashTimeLeft = 0f;
        // Resetting the speed multiplier to 1 ends the dash speed.
        controller.SetUsingAbilitySpeedMult(this, 1f);
        if (artContainer.boostTrail)
        {
            artContainer.boostTrail.ShowOrHide(false);
        }
    }

    public void PlayFireballOrHookStartPFX()
    {
        GameObject pfx;
        if (pendingThrow == Warrior.Ability.EAbilityType.Hook)
        {
            // A hook uses the skin's launch effect when that switch is on, otherwise the default
            // hook effect.
            pfx = controller.HookLaunchSkillEffectSwitch ? controller.HookLaunchSkillPFX : controller.startHookPFX;
        }
        else
        {
            pfx = controller.startFireballPFX;
        }
        // Turning the effect off then on restarts it.
        pfx.SetActive(false);
        pfx.SetActive(true);
    }

    /// <summary>
    /// Throws the pending fireball or hook once; a second call for the same throw does nothing.
    /// </summary>
    public void ThrowFireballOrHookFromAnim()
    {
        if (isDead)
        {
            // A dead body drops the throw so it cannot happen later.
            pendingThrow = Warrior.Ability.EAbilityType.NONE;
            return;
        }
        switch (pendingThrow)
        {
            case Warrior.Ability.EAbilityType.Fireball:
                // The fireball is loaded by path and created at the body facing forward, then told
                // its owner.
                Instantiate(Resources.Load<Fireball>(controller.FireballEffectPathName), position, transform.rotation).InitWithOwnerID(controller.PlayerId);
                break;
            case Warrior.Ability.EAbilityType.Hook:
                Instantiate(controller.abilityComponent.hookPrefab, position, transform.rotation).InitWithOwnerID(controller.PlayerId);
                break;
        }
        pendingThrow = Warrior.Ability.EAbilityType.NONE;
    }

    /// <summary>
    /// The spin grants its level's share of damage defence and ignores disables from others.
    /// </summary>
    public void PlaySpinAttack()
    {
        superArmor = true;
        // Defence comes from the row for the body's level, indexed from 0.
        attackDefence = dalratra.Singleton<SpinAttackAbilityStats>.Instance.GetSpinStat(level - 1).defence;
        artContainer.SetAnimBool("Spin", true);
    }

    public void ResetAttackDefence()
    {
        // Defence and armor are reset separately, so one can end before the other.
        attackDefence = 0f;
    }

    public void ResetSuperArmor()
    {
        superArmor = false;
        artContainer.SetAnimBool("Spin", false);
    }

    #endregion

    #region Health

    /// <summary>
    /// Damage counts only in live play. A block stops melee hits and reduces the rest; a lethal
    /// hit kills at once, so callers can read health right after.
    /// </summary>
    public void TakeDamage(float a_damage, Controller a_attacker, DamageTypes a_damageType, Vector3 a_knockback = default, int a_attackNumber = 0)
    {
        if (a_damageType == DamageTypes.PlayerAttack)
        {
            // Melee damage is scaled before any check, so blocking and defence work on the scaled
            // amount.
            a_damage *= attackDamageScale;
        }

        PhotonGameController game = PhotonGameController.instance;
        // Damage is ignored in the pre-game, its end, the countdown and after the game ends.
        if (game.isInPreGame || game.isInPreGameAlmostEnded || game.isGameEnded || game.isInGameStartCountdown)
        {
            return;
        }
        // Zero damage, a dead body, an invincible controller or a running shield all stop the hit.
        if (a_damage == 0f || isDead || controller.IsInvincible() || shieldTimeLeft > 0f)
        {
            return;
        }
        // The charge step of the tutorial only counts the combo's fourth, charged hit.
        if (controller.isBot && GameModeManager.instance.inTutorial && TutorialManager.instance
            && TutorialManager.instance.BotIsChargeDamageableOnly() && a_attackNumber < 4)
        {
            // Hits 1 to 3, and ability damage with no attack number, are ignored in that step.
            return;
        }

        if (blockState == BlockState.Blocking)
        {
            if (a_damageType == DamageTypes.PlayerAttack)
            {
                OnAttackBlocked(a_attacker);
                return;
            }
            // Example: while blocking with a multiplier of 0.5, a 20 damage fireball becomes 10,
            // and 0.3 defence then makes it 7.
            a_damage *= blockAbilityDamageMultiplier;
        }
        a_damage *= 1f - Mathf.Clamp01(attackDefence);

        // -1 when there is no attacker, as for death wall damage.
        int attackerId = a_attacker ? a_attacker.PlayerId : -1;
        // The old health is sent as the bar's start value; knockback is dropped while super armor
        // holds.
        RpcSetHealth(SmallFloatToShort(health - a_damage), SmallFloatToShort(health), 0, true, a_damageType, superArmor ? Vector3.zero : a_knockback, attackerId);
        // Melee and ability hits get different text types.
        ShowEventText(a_damageType == DamageTypes.PlayerAttack ? EventTextType.DAMAGE : EventTextType.DAMAGE_ABILITY, a_damage, a_attacker);

        // RpcSetHealth has already stored the new health, so this check sees it.
        if (health <= 0f)
        {
            // The killer's level is sent as 0 when there is no attacker.
            OwningPlayerCallOnDeath(attackerId, (byte)a_damageType, a_attacker ? (byte)a_attacker.level : (byte)0);
        }
    }

    public void CallTakeDamageOnOwningPlayer(float a_damage, int a_attackerId, int a_damageType)
    {
        // The int type is cast back to DamageTypes, so its values must match.
        TakeDamage(a_damage, Controller.GetControllerFromIndex(a_attackerId), (DamageTypes)a_damageType);
    }

    /// <summary>
    /// The attacker loses its attacks for its level's block penalty and is stunned when it stands
    /// inside the block's stun radius.
    /// </summary>
    void OnAttackBlocked(Controller a_attacker)
    {
        controller.successfulBlockPFX.SetActive(false);
        // Off then on restarts the block effect.
        controller.successfulBlockPFX.SetActive(true);
        ShowEventText(EventTextType.BLOCK, 0f, a_attacker);
        if (a_attacker && a_attacker.controlledPlayer)
        {
            Player attacker = a_attacker.controlledPlayer;
            // The penalty comes from the attacker's own level stats.
            attacker.attacksDisabledUntil = Time.time + a_attacker.currentStats.timeAttacksDisabledByBlock;
            // Uses the blocker's stun radius plus the attacker's radius; the edge counts.
            float stunReach = currentStats.blockStunRadius + attacker.scaledRadius;
            if ((attacker.position - position).sqrMagnitude <= stunReach * stunReach)
            {
                attacker.Stun(this, blockStunDuration);
            }
        }
        if (controller.isMe && GameModeManager.instance.inTutorial && TutorialManager.instance)
        {
            TutorialManager.instance.OnBlock();
        }
    }

    /// <summary>
    /// A hit or block that the local player deals or takes floats its text over this body.
    /// </summary>
    void ShowEventText(EventTextType a_type, float a_damage, Controller a_attacker)
    {
        if (controller.isMe || (a_attacker && a_attacker.isMe))
        {
            // The damage is rounded to a whole number for display.
            EventTextManager.instance.SpawnText(a_type, Mathf.RoundToInt(a_damage), transform, false);
        }
    }

    /// <summary>
    /// The first value is the new health and the second the health the bar animates from; the
    /// speed index picks one of the controller's health gain speeds.
    /// </summary>
    public void RpcSetHealth(short a_health, short a_fromHealth, byte a_healthGainSpeedIndex, bool a_isHit, DamageTypes a_damageType, Vector3 a_knockback, int a_attackerId)
    {
        // Health is stored at once and with one decimal, before the bar animates.
        health = ShortToSmallFloat(a_health);
        // The start is clamped to zero, so the bar never animates from negative health.
        float from = Mathf.Max(ShortToSmallFloat(a_fromHealth), 0f);
        float shown = Mathf.Max(health, 0f);
        if (statsBar)
        {
            if (shown > from)
            {
                // Gains animate at the chosen speed, losses animate without one, and no change
                // just sets the fill.
                statsBar.StartHealthGain(from, shown, maxHealth, controller.healthGainSpeeds[a_healthGainSpeedIndex]);
            }
            else if (shown < from)
            {
                statsBar.StartHealthLoss(from, shown, maxHealth);
            }
            else
            {
                statsBar.SetHealthFraction(shown, maxHealth);
            }
        }

        if (a_isHit)
        {
            artContainer.OnHit(a_damageType == DamageTypes.DeathWall);
            if (a_knockback != Vector3.zero)
            {
                // Example: a knockback of length 1 over 0.2 s gives 5 units per second for 0.2 s.
                knockbackVelocity = a_knockback / knockbackDuration;
                knockbackTimeLeft = knockbackDuration;
            }
        }
    }

    public void AddHealth(float a_amount, int a_healthGainSpeedIndex)
    {
        if (isDead || a_amount <= 0f)
        {
            return;
        }
        // Example: health 90, max 100 and a gain of 25 give 100, and the bar animates the gain of
        // 10.
        float newHealth = Mathf.Min(maxHealth, health + a_amount);
        // Not a hit, so no hit animation or knockback.
        RpcSetHealth(SmallFloatToShort(newHealth), SmallFloatToShort(health), (byte)a_healthGainSpeedIndex, false, DamageTypes.None, Vector3.zero, 0);
    }

    public void ReSetHealth()
    {
        // Sets full health at once without animating the bar.
        health = maxHealth;
        if (statsBar)
        {
            statsBar.SetHealthFraction(health, maxHealth);
        }
    }

    /// <summary>
    /// Both shares are the current health over max health, taken before the change.
    /// </summary>
    public float GetHealthPercentForLevelChange(out float a_healthPercentForNewLevel)
    {
        // Both shares are the same value.
        a_healthPercentForNewLevel = health / maxHealth;
        return a_healthPercentForNewLevel;
    }

    public float GetHealthFromPercent(float a_percent)
    {
        return a_percent * maxHealth;
    }

    /// <summary>
    /// Keeps the health share across the change (full health when no share was kept) and grows
    /// the body to the new level's size.
    /// </summary>
    public void OnLevelChanged(bool a_upgraded, float a_healthPercent, float a_healthPercentForNewLevel)
    {
        float percent = a_upgraded ? a_healthPercentForNewLevel : a_healthPercent;
        // Example: a kept share of 0.5 with a new max of 200 gives 100; a share of 0 or less gives
        // full health.
        health = percent > 0f ? GetHealthFromPercent(percent) : maxHealth;
        if (level > controller.highestLevel)
        {
            // Tracks the highest level this controller reached.
            controller.highestLevel = level;
        }
        if (statsBar)
        {
            statsBar.SetLevel(level, a_upgraded);
            statsBar.SetHealthFraction(health, maxHealth);
        }
        // The size change is lerped, unlike the instant scale at spawn.
        SetTransformScale(scaleAmount);
        if (a_upgraded)
        {
            controller.levelUpPFX.SetActive(false);
            controller.levelUpPFX.SetActive(true);
        }
    }

    public void SetTransformScale(Vector3 a_scale)
    {
        if (scaleRoutine != null)
        {
            StopCoroutine(scaleRoutine);
        }
        // Any running lerp is stopped, and the new one starts from the current scale.
        scaleRoutine = StartCoroutine(LerpScale(a_scale));
    }

    IEnumerator LerpScale(Vector3 a_scale)
    {
        // The flag is raised for the whole lerp and lowered at the end.
        artContainer.isChangingScale = true;
        Vector3 start = transform.localScale;
        float duration = artContainer.scaleLerpDuration;
        // With a duration of zero the loop does not run and the scale is set at once.
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            transform.localScale = Vector3.Lerp(start, a_scale, t / duration);
            yield return null;
        }
        transform.localScale = a_scale;
        artContainer.isChangingScale = false;
        scaleRoutine = null;
    }

    public void RpcHealPickupActivate()
    {
        controller.healPickupPFX.SetActive(false);
        controller.healPickupPFX.SetActive(true);
    }

    /// <summary>
    /// The shield stops all damage for the shield pickup's amount in seconds.
    /// </summary>
    public void RpcShieldAbilityActivate()
    {
        // The pickup's amount is read as seconds of shield.
        shieldTimeLeft = dalratra.Singleton<PickupStats>.Instance.allPickupStats[Pickup.Types.Shield].amount;
        controller.shieldPFX.SetActive(true);
    }

    void UpdateDeathWall(float a_deltaTime)
    {
        if (!CircleDeathWall.instance || !CircleDeathWall.instance.IsObjectInDeathWall(position, scaledRadius))
        {
            // Outside the wall the timer resets, so re-entering deals a tick at once.
            deathWallTimer = 0f;
            return;
        }
        deathWallTimer -= a_deltaTime;
        if (deathWallTimer > 0f)
        {
            return;
        }
        // Example: with a tick time of 1, a body staying inside takes one random hit per second.
        deathWallTimer = deathWallTickTime;
        TakeDamage(Random.Range(deathWallDamageMin, deathWallDamageMax), null, DamageTypes.DeathWall);
        // A bot is told of the damage only if it survived it.
        if (controller.isBot && !isDead)
        {
            ((BotController)controller).OnTakeDeathWallDamage();
        }
    }

    #endregion

    #region Blocking and disables

    public void SetBlockState(BlockState a_state)
    {
        // Every change, including timed ones, goes through RpcSetBlockState.
        RpcSetBlockState(a_state);
    }

    /// <summary>
    /// A block first waits the level's start delay, then lasts the block duration. In Infiniti,
    /// after the invincibility video, it lasts the online invincibility time.
    /// </summary>
    public void RpcSetBlockState(BlockState a_state)
    {
        // Ending a block is always accepted, even when dead or unable to block.
        if (a_state != BlockState.NotBlocking && (isDead || !controller.canBlock))
        {
            return;
        }
        if (blockRoutine != null)
        {
            // Any pending timed change is stopped, so only the newest state keeps a timer.
            StopCoroutine(blockRoutine);
            blockRoutine = null;
        }
        if (a_state == BlockState.Blocking && blockState == BlockState.NotBlocking && currentStats.blockStartDelay > 0f)
        {
            // A block asked for from NotBlocking with a start delay begins as Starting; one asked
            // for from Starting goes straight to Blocking.
            a_state = BlockState.Starting;
        }
        blockState = a_state;

        bool blocking = a_state == BlockState.Blocking;
        // Starting and Blocking each show their own effect, and the local block button mirrors the
        // state.
        controller.blockStartPFX.SetActive(a_state == BlockState.Starting);
        controller.blockPFX.SetActive(blocking);
        artContainer.SetBlockFlash(blocking);
        if (controller.isMe && BlockButton.instance)
        {
            BlockButton.instance.SetState(a_state);
        }

        if (a_state == BlockState.Starting)
        {
            // After the start delay the body moves on to Blocking.
            blockRoutine = StartCoroutine(DelayedBlockState(currentStats.blockStartDelay, BlockState.Blocking));
        }
        else if (blocking)
        {
            // In Infiniti, after the invincibility video, the block lasts the online invincibility
            // time instead of blockDuration.
            bool invincible = GameModeManager.instance.inInfiniti && VideoBuffButton.isWatchedVideoBuffInInfiniti;
            blockRoutine = StartCoroutine(DelayedBlockState(invincible ? Yodo1OnlineManager.InvincibleTime : blockDuration, BlockState.NotBlocking));
        }
    }

    IEnumerator DelayedBlockState(float a_delay, BlockState a_state)
    {
        yield return new WaitForSeconds(a_delay);
        // Cleared first, so RpcSetBlockState does not stop this coroutine as it runs its last
        // step.
        blockRoutine = null;
        SetBlockState(a_state);
    }

    public void stopBlock()
    {
        // Only acts when a block is running or starting.
        if (blockState != BlockState.NotBlocking)
        {
            SetBlockState(BlockState.NotBlocking);
        }
    }

    /// <summary>
    /// Ends the block once the invincibility time has passed, unless a later block state takes
    /// over the timer.
    /// </summary>
    public void DelayStopBlock()
    {
        if (blockRoutine != null)
        {
            StopCoroutine(blockRoutine);
        }
        // Any earlier timer is replaced, so this end time takes over.
        blockRoutine = StartCoroutine(DelayedBlockState(Yodo1OnlineManager.InvincibleTime, BlockState.NotBlocking));
    }

    /// <summary>
    /// Stops input for the duration; longer stuns extend it. Not applied while disables from
    /// others are ignored.
    /// </summary>
    public void Stun(Player a_source, float a_duration)
    {
        // A body ignoring disables from others can still stun itself.
        if (isDead || a_duration <= 0f || (immuneToDisablesFromOthers && a_source != this))
        {
            return;
        }
        // Example: 1 s left and a new 2 s stun leaves 2 s; a new 0.5 s stun leaves 1 s.
        stunTimeLeft = Mathf.Max(stunTimeLeft, a_duration);
        if (stunPFXPlaying)
        {
            // An existing stun is only extended; the effects below start once.
            return;
        }
        stunPFXPlaying = true;
        // Being stunned ends any block and stops input.
        stopBlock();
        inputAllowed = false;
        controller.stunPFX.SetActive(true);
        if (statsBar)
        {
            statsBar.OnStatusEffectStart(StatsBar.StatusEffectTypes.Stun, a_duration);
        }
        if (controller.isMe)
        {
            // For the local body the HUD buttons stay off until EndStun.
            HUDManager.instance.SetButtonsEnabled(false);
        }
        else if (GameModeManager.instance.inTutorial && TutorialManager.instance)
        {
            TutorialManager.instance.OnStunnedBot();
        }
    }

    void EndStun()
    {
        stunPFXPlaying = false;
        stunTimeLeft = 0f;
        controller.stunPFX.SetActive(false);
        if (statsBar)
        {
            statsBar.OnStatusEffectEnd(StatsBar.StatusEffectTypes.Stun);
        }
        // Input comes back under the same rule as at spawn.
        inputAllowed = !controller.isMe || !controller.movementLocked;
        if (controller.isMe && !isDead)
        {
            // A dead local body keeps its buttons off.
            HUDManager.instance.SetButtonsEnabled(true);
        }
    }

    public void RpcOnDisableEffectBegin()
    {
        artContainer.OnHit(false);
        // The hit flash plays along with the disabled animation.
        artContainer.SetAnimTrigger("Disabled");
    }

    /// <summary>
    /// While disabled, something else drives this body's position, so a bot's agent stops.
    /// </summary>
    public void SetNetTransformEnabled(bool a_enabled, float a_time)
    {
        if (agent)
        {
            // The agent comes back only when input is allowed and movement is unlocked.
            agent.enabled = a_enabled && inputAllowed && !controller.movementLocked;
        }
    }

    /// <summary>
    /// Stops the body; a full disable (the round is over) also stops its attacks and abilities.
    /// </summary>
    public void Disable(bool a_full)
    {
        inputAllowed = false;
        // Dropping moveDirection and the dash stops any movement this body drives itself.
        moveDirection = Vector3.zero;
        StopDash();
        if (a_full)
        {
            isDisabled = true;
            // Only a full disable stops attacks and ends a block.
            stopBlock();
        }
    }

    public void FlagDeactivateIfHolding()
    {
        // Only the held flag effect is hidden here.
        controller.flagHeldPFX.SetActive(false);
    }

    #endregion

    #region Death

    /// <summary>
    /// The killer gains this body's XP share and the kill; the body drops its pellets, stops
    /// everything and is removed after its death animation, which is when the controller counts
    /// the death.
    /// </summary>
    protected override void RpcOnDeath(int a_killerId, byte a_damageType, byte a_killerLevel)
    {
        base.RpcOnDeath(a_killerId, a_damageType, a_killerLevel);
        Controller killer = Controller.GetControllerFromIndex(a_killerId);
        DamageTypes damageType = (DamageTypes)a_damageType;

        // The controller keeps the killer, the death position and whether it was stunned.
        controller.myKiller = killer;
        controller.deathPos = position;
        controller.wasStunnedDuringLastDeath = stunPFXPlaying;

        // Removed from the grid at once, so queries stop finding the body before it is destroyed.
        LevelManager.RemoveEntity(LevelManager.GridEntities.PLAYER, this);
        if (Flag.playerHoldingFlag == this)
        {
            // A held flag is dropped and its effect hidden; a held magic bomb is handed to its own
            // handling.
            Flag.OnDropped();
            FlagDeactivateIfHolding();
        }
        if (MagicBomb.playerHoldingMagicBomb == this)
        {
            MagicBomb.PlayerHoldingDead();
        }

        // No reward for a death with no killer or a self-kill.
        if (killer && killer != controller)
        {
            // Example: level XP of 200 with a share of 0.25 gives the killer 50 XP.
            float xpShare = xpPercentToGiveOnDeathOverride >= 0f ? xpPercentToGiveOnDeathOverride : currentStats.xpPercentToGiveOnDeath;
            killer.OnKill(controller, damageType, a_killerLevel);
            killer.SetXP(killer.xp + (int)(currentStats.xp * xpShare));
            if (killer.isMe)
            {
                // The local killer's kill counts toward the reward task and the first event task.
                RewardTaskManager.Instance.OnRewardTaskComplete(RewardTaskDetails.TaskType.Kill, (int)killer.level, controller.playerNameString);
                AdvanceEvent(ActivityTaskManager.AcitivityType.LonelyDog_1);
                if (damageType == DamageTypes.Bomb)
                {
                    RewardTaskManager.Instance.OnRewardTaskComplete(RewardTaskDetails.TaskType.BombKill, controller.playerNameString, damageType);
                    AdvanceEvent(ActivityTaskManager.AcitivityType.LonelyDog_2);
                }
                if (HUDManager.instance.killStreakPopup)
                {
                    // The popup shows the killer's kills in this life.
                    HUDManager.instance.killStreakPopup.DisplayKillStreakPopup(controller.playerNameString, killer.killsThisLife);
                }
            }
        }

        // Both counts are cast to a byte when the pellets and stat pips are spawned.
        NPCSpawner.instance.SpawnFromPlayer(this, (byte)currentStats.npcsToSpawnOnDeath);
        NPCSpawner.instance.SpawnStatPipFromPlayer(this, (byte)controller.statPipsCollected);

        if (GameModeManager.instance.inBattleRoyale)
        {
            if (CameraLerp.instance)
            {
                // In battle royale the camera and the remaining player count react to the death.
                CameraLerp.instance.OnPlayerDeathBattleRoyale(controller, killer);
            }
            if (BattleRoyaleRemainingPlayers.instance)
            {
                BattleRoyaleRemainingPlayers.instance.OnPlayerKilled();
            }
        }
        if (controller.isBot && GameModeManager.instance.inTutorial && TutorialManager.instance)
        {
            TutorialManager.instance.OnKilledBot();
        }

        if (stunPFXPlaying)
        {
            // Ending a running stun here hides its effects and restores the rules for input.
            EndStun();
        }
        stopBlock();
        StopDash();
        // Shield, block, dash and attack all stop, and input stays off.
        shieldTimeLeft = 0f;
        if (attackRoutine != null)
        {
            StopCoroutine(attackRoutine);
            attackRoutine = null;
        }
        currentAttackNumber = 0;
        inputAllowed = false;
        // The controller's effects are moved off the body.
        controller.ReparentPFX(false);
        if (statsBar)
        {
            statsBar.gameObject.SetActive(false);
        }
        artContainer.SetAnimTrigger("Death");

        // The local player sees the respawn time and the killer.
        if (controller.isMe)
        {
            HUDManager.instance.deathPopup.SetRespawnTimeRemaining(currentStats.respawnTime);
            HUDManager.instance.ShowDeathScreen(killer);
        }
        // The timer ends the death even without an animation event.
        StartCoroutine(DelayedDeathAnimationComplete());
    }

    /// <summary>
    /// A step of the limited-time event (kills for the first task, bomb kills for the second),
    /// counted only while the event runs and in its task's mode; the feed shows it.
    /// </summary>
    static void AdvanceEvent(ActivityTaskManager.AcitivityType a_type)
    {
        ActivityTaskManager.ActivityTaskData data = ActivityTaskManager.GetDataByType(a_type);
        // The event counts only while it runs and only in the mode its task names.
        if (data.onProgressing && data.activityTaskDesciption.mode == GameModeManager.instance.gameMode)
        {
            ActivityTaskManager.Instance.OnComplete(a_type);
            HUDManager.instance.teamFeed.ShowActivitySingleDogMessage();
        }
    }

    IEnumerator DelayedDeathAnimationComplete()
    {
        // Waits the set death animation time before removing the body.
        yield return new WaitForSeconds(deathAnimationDuration);
        OnDeathAnimationComplete();
    }

    public void SpawnDeathParticles()
    {
        // The particles take the controller's equipped colour.
        artContainer.SpawnDeathParticles(Global.settings.colours[controller.equip.colour]);
    }

    /// <summary>
    /// Removes the body; while it is still the controller's, the controller counts the death and
    /// asks for its next spawn point.
    /// </summary>
    public void OnDeathAnimationComplete()
    {
        // Any later call does nothing.
        if (deathAnimationCompleted)
        {
            return;
        }
        deathAnimationCompleted = true;
        if (controller && controller.controlledPlayer == this)
        {
            // The controller removes its own body; a body it no longer controls destroys itself.
            controller.DestroyBlob();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    #endregion

    /// <summary>
    /// Tints the team-coloured effects on this body for the local player's point of view.
    /// </summary>
    public void SetPFXColorBasedOnTeam()
    {
        bool friendly = controller.IsFriendlyToLocalPlayer();
        // Inactive children are included, so hidden effects are tinted too.
        ColourBasedOnFriendly[] tinted = GetComponentsInChildren<ColourBasedOnFriendly>(true);
        for (int i = 0; i < tinted.Length; i++)
        {
            // Each effect is refreshed for whether this body is friendly to the local player.
            tinted[i].Refresh(friendly);
        }
    }
}
