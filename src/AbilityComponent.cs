/*
 * Runs an ability in one of two ways. Perform checks whether the press may run, turns the player
 * toward the aim and records the slot and type. An ability with a prefab then runs as its own
 * object and reports back through OnAbilityEnded. The others run as the RunAbility coroutine,
 * which calls Finish(true) when it is done. Finish starts that slot's cooldown only for a
 * completed run, and Update counts it down and fills the slot's button. Interrupt and ResetState
 * use StopRunning to stop the coroutine and undo what it has set.
 */
using System.Collections;
using UnityEngine;

namespace Warrior.Ability
{
    /// <summary>
    /// Runs the controller's two ability slots: one ability at a time, each slot with its own
    /// cooldown. Abilities with a prefab run as an Ability object; the others are played here.
    /// The local player's ability buttons show the cooldowns.
    /// </summary>
    public class AbilityComponent : MonoBehaviour
    {
        /// <summary>
        /// FindPrefab takes the first non-null entry whose abilityType matches. A type with no
        /// entry here runs through RunAbility.
        /// </summary>
        [SerializeField] Ability[] abilityPrefabs = new Ability[0];
        [SerializeField] internal Hook hookPrefab;
        [SerializeField] Slam slamPrefab;
        [Tooltip("Wind-up before a fireball or hook leaves the hand")]
        [SerializeField] float throwDelay = 0.3f;
        [SerializeField] float jumpAttackDuration = 0.5f;

        public EAbilityType m_selectedAbility;
        public EAbilityType m_selectedAbility2;

        public bool bIsPerformingAbility { get; private set; }
        public bool bCanAttack { get; set; } = true;
        public Ability currentAbility { get; private set; }

        Controller m_controller;
        /// <summary>
        /// Looked up with GetComponent on first use and cached. Unity's null check makes it look
        /// the component up again if the cached one has been destroyed.
        /// </summary>
        Controller controller { get { return m_controller ? m_controller : (m_controller = GetComponent<Controller>()); } }

        Coroutine running;
        /// <summary>
        /// The slot and type are kept until Finish, so a prefab ability that ends frames later
        /// still starts the cooldown of the slot that launched it.
        /// </summary>
        int runningSlot;
        EAbilityType runningType;
        /// <summary>
        /// Indexed by slot 0 and 1. The total is kept so Update can work out the fraction for the
        /// button fill.
        /// </summary>
        readonly float[] cooldownLeft = new float[2];
        readonly float[] cooldownTotal = new float[2];

        public void SetSelectedAbilities(EAbilityType a_ability1, EAbilityType a_ability2)
        {
            m_selectedAbility = a_ability1;
            m_selectedAbility2 = a_ability2;
        }

        public void PerformDefaultAbility1(bool a_isAimed)
        {
            Perform(0, m_selectedAbility, a_isAimed);
        }

        public void PerformDefaultAbility2(bool a_isAimed)
        {
            Perform(1, m_selectedAbility2, a_isAimed);
        }

        void Perform(int a_slot, EAbilityType a_type, bool a_isAimed)
        {
            Player player = controller.controlledPlayer;
            // Any failed check returns before anything changes. A slot whose cooldown is still
            // above zero stays locked, even while the other slot is free.
            if (bIsPerformingAbility || !bCanAttack || cooldownLeft[a_slot] > 0f || a_type == EAbilityType.NONE
                || !player || player.isDead || player.isDisabled || player.stunPFXPlaying)
            {
                return;
            }

            Vector3 direction = controller.GetAbilityOrPickupDirection(!a_isAimed);
            // A zero direction keeps the player's current facing.
            if (direction != Vector3.zero)
            {
                player.transform.rotation = Quaternion.LookRotation(Helpers.RemoveYComponent(direction));
            }

            // Set before the ability starts, so a second press during it fails the gate above.
            bIsPerformingAbility = true;
            runningSlot = a_slot;
            runningType = a_type;

            Ability prefab = FindPrefab(a_type);
            if (prefab != null)
            {
                currentAbility = Instantiate(prefab, player.position, player.transform.rotation);
                // Init must come before AbilityActivated, because AbilityActivated reads
                // playerController.
                currentAbility.Init(controller, this);
                currentAbility.AbilityActivated(a_isAimed);
            }
            else
            {
                // The handle is kept so StopRunning can stop this coroutine early.
                running = StartCoroutine(RunAbility(player, a_type));
            }
        }

        Ability FindPrefab(EAbilityType a_type)
        {
            for (int i = 0; i < abilityPrefabs.Length; i++)
            {
                if (abilityPrefabs[i] && abilityPrefabs[i].abilityType == a_type)
                {
                    return abilityPrefabs[i];
                }
            }
            return null;
        }

        IEnumerator RunAbility(Player a_player, EAbilityType a_type)
        {
            // The level is read once, so a level change during the ability does not change its
            // timings.
            int level = controller.abilityLevel;
            switch (a_type)
            {
                case EAbilityType.Dash:
                    float dashTime = dalratra.Singleton<DashAbilityStats>.Instance.GetDashTime(level);
                    a_player.StartDash(dalratra.Singleton<DashAbilityStats>.Instance.GetDashSpeedMultiplier(level), dashTime);
                    yield return new WaitForSeconds(dashTime);
                    break;
                case EAbilityType.Fireball:
                case EAbilityType.Hook:
                    a_player.pendingThrow = a_type;
                    a_player.PlayFireballOrHookStartPFX();
                    yield return new WaitForSeconds(throwDelay);
                    // The player may be destroyed during the wait. Unity's null check skips the
                    // throw in that case.
                    if (a_player)
                    {
                        a_player.ThrowFireballOrHookFromAnim();
                    }
                    break;
                case EAbilityType.Slam:
                    controller.slamWarmupPFX.gameObject.SetActive(true);
                    controller.SetUsingAbilitySpeedMult(a_player, dalratra.Singleton<SlamAbilityStats>.Instance.GetMoveSpeedMult(level));
                    yield return new WaitForSeconds(dalratra.Singleton<SlamAbilityStats>.Instance.GetWarmupTime(level));
                    // Movement speed goes back to normal before the slam spawns. A player who died
                    // during the warmup gets no slam, but the run still counts as completed.
                    controller.SetUsingAbilitySpeedMult(a_player, 1f);
                    if (a_player && !a_player.isDead)
                    {
                        Instantiate(slamPrefab, a_player.position, Quaternion.identity).InitWithOwnerID(controller.PlayerId);
                    }
                    break;
                case EAbilityType.JumpAttack:
                    a_player.artContainer.SetAnimTrigger("JumpAttack");
                    yield return new WaitForSeconds(jumpAttackDuration);
                    if (a_player)
                    {
                        a_player.OnJumpAttackCheckContact();
                    }
                    break;
            }
            // Cleared before Finish, because a finished coroutine must not be stopped again by
            // StopRunning.
            running = null;
            Finish(true);
        }

        internal void OnAbilityEnded(Ability a_ability, bool a_completed)
        {
            // A report from an ability that is no longer current is ignored and leaves the present
            // state alone.
            if (currentAbility == a_ability)
            {
                Finish(a_completed);
            }
        }

        void Finish(bool a_completed)
        {
            bIsPerformingAbility = false;
            currentAbility = null;
            // An incomplete run leaves the slot's cooldown as it was, so the slot can be used
            // again at once.
            if (a_completed)
            {
                StartCooldown(runningSlot, runningType);
            }
        }

        void StartCooldown(int a_slot, EAbilityType a_type)
        {
            // When the cooldown is zero or less, the button is enabled here right away, and Update
            // skips the slot.
            cooldownLeft[a_slot] = cooldownTotal[a_slot] = dalratra.AbilityStats.GetCooldown(a_type, controller.abilityLevel, controller.isMe);
            AbilityButton button = GetButton(a_slot);
            if (button)
            {
                button.StartCooldown();
                if (cooldownLeft[a_slot] <= 0f)
                {
                    button.SetEnabled(true, true);
                }
            }
        }

        /// <summary>
        /// Stops the running ability without starting its cooldown.
        /// </summary>
        public void Interrupt()
        {
            StopRunning();
            if (currentAbility)
            {
                // EndAbility calls back into OnAbilityEnded, which runs Finish(false) and clears
                // currentAbility. The next line covers the coroutine case, where no such callback
                // happens.
                currentAbility.EndAbility(false);
            }
            bIsPerformingAbility = false;
        }

        /// <summary>
        /// Called when a new body spawns: cooldowns and the running ability are cleared, and
        /// abilities may be used again. An Ability object still running is ended by the controller.
        /// </summary>
        public void ResetState()
        {
            StopRunning();
            // While an Ability object is still alive, the flag stays true, so nothing new starts
            // until that object reports its end.
            bIsPerformingAbility = currentAbility != null;
            bCanAttack = true;
            for (int i = 0; i < cooldownLeft.Length; i++)
            {
                cooldownLeft[i] = 0f;
                AbilityButton button = GetButton(i);
                if (button)
                {
                    button.UpdateFillAmount(1f);
                    button.SetEnabled(true);
                }
            }
        }

        void StopRunning()
        {
            // With no coroutine there is nothing to undo. An Ability object cleans up after itself
            // in EndAbility.
            if (running == null)
            {
                return;
            }
            StopCoroutine(running);
            running = null;
            // This undoes whatever any RunAbility branch may have left behind: the dash, a pending
            // throw, the slam warm-up effect and the speed multiplier.
            Player player = controller.controlledPlayer;
            if (player)
            {
                player.StopDash();
                player.pendingThrow = EAbilityType.NONE;
            }
            controller.slamWarmupPFX.gameObject.SetActive(false);
            controller.SetUsingAbilitySpeedMult(player, 1f);
        }

        void Update()
        {
            for (int i = 0; i < cooldownLeft.Length; i++)
            {
                if (cooldownLeft[i] <= 0f)
                {
                    continue;
                }
                // Cooldowns count down even when no button is found. Worked example: total 4, left
                // 1 gives a fill of 1 - 1/4 = 0.75. A last frame that takes the value below zero
                // is clamped to 0, which gives a full fill and enables the button.
                cooldownLeft[i] -= Time.deltaTime;
                AbilityButton button = GetButton(i);
                if (button)
                {
                    button.UpdateFillAmount(1f - Mathf.Max(cooldownLeft[i], 0f) / cooldownTotal[i]);
                    if (cooldownLeft[i] <= 0f)
                    {
                        button.SetEnabled(true, true);
                    }
                }
            }
        }

        AbilityButton GetButton(int a_slot)
        {
            // Only the local player has buttons. The abilityNum field is 1-based, so slot 0 maps
            // to button 1.
            if (!controller.isMe || AbilityButton.instances == null)
            {
                return null;
            }
            for (int i = 0; i < AbilityButton.instances.Count; i++)
            {
                if (AbilityButton.instances[i].abilityNum == a_slot + 1)
                {
                    return AbilityButton.instances[i];
                }
            }
            return null;
        }
    }
}
