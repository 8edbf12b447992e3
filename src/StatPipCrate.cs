/*
 * A breakable crate that takes damage, shows it through a health bar and hit effects, and on death
 * scatters stat pips in a ring before being destroyed. Crate settings and wait objects are static,
 * so they are loaded once and shared by every crate. Damage goes through TakeDamage, which filters
 * by game state and either subtracts health or triggers death. Health changes pass through a short
 * encoding in RpcSetHealthCrate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StatPipCrate : Killable
{
    /// <summary>
    /// Shared by all crates; a value of zero means not yet loaded, and Start reads it from
    /// DefaultVariables.
    /// </summary>
    public static float maxHealth = 0;
    public static float hitRadius = 0;
    public static int pipsDropped = 0;

    public static List<StatPipCrate> instances = new List<StatPipCrate>();

    internal float health { get; private set; }

    [Header("Spawned Prefabs")]
    [SerializeField] GameObject healthBarPrefab = null;
    [SerializeField] GameObject statPipPrefab = null;

    [Header("Animation")]

    [SerializeField] float deathAnimDuration = 0;
    [SerializeField] Animator animator = null;

    [Header("PFX")]
    [SerializeField] GameObject breakPFX = null;
    [SerializeField] GameObject onHitPFX = null;

    [Header("Other")]

    [SerializeField] Renderer rendererToFlash = null;
    [SerializeField] Material onHitFlashMaterial = null;
    [SerializeField] float onHitFlashDuration = 0;
    Coroutine onHitFlashCoroutine = null;

    Material defaultMaterial;

    HealthBar healthBar;

    /// <summary>
    /// Built by the first crate to start from its own durations and reused by every later crate.
    /// </summary>
    static WaitForSeconds deathAnimWait;
    static WaitForSeconds hitFlashWait;

    protected override void Awake()
    {
        base.Awake();
        instances.Add(this);
    }

    void Start()
    {
        if (maxHealth == 0)
        {
            maxHealth = dalratra.Singleton<DefaultVariables>.Instance.GetFloat(StaticStrings.VariablesKeys.statPipCrateHealth);
        }
        if (hitRadius == 0)
        {
            hitRadius = dalratra.Singleton<DefaultVariables>.Instance.GetFloat(StaticStrings.VariablesKeys.statPipCrateDamageRadius);
        }
        if (pipsDropped == 0)
        {
            pipsDropped = dalratra.Singleton<DefaultVariables>.Instance.GetInt(StaticStrings.VariablesKeys.statPipCratePipsDropped);
        }

        if (deathAnimWait == null)
        {
            deathAnimWait = new WaitForSeconds(deathAnimDuration);
        }
        if (hitFlashWait == null)
        {
            hitFlashWait = new WaitForSeconds(onHitFlashDuration);
        }

        health = maxHealth;

        // The health bar lives in the HUD container, not under the crate, so Update moves it to
        // the crate's screen position every frame.
        healthBar = Instantiate(healthBarPrefab, HUDManager.instance.renderBehindSpawnContainer).GetComponent<HealthBar>();
        healthBar.Init(null, false, 0);
        healthBar.ResetBar(health, 0, 0f, 0f);

        LevelManager.UpdatePos(LevelManager.GridEntities.CRATE, this);

        // Captured after Start so the flash coroutine can restore it.
        defaultMaterial = rendererToFlash.material;
    }

    void Update()
    {
        if (healthBar)
        {
            healthBar.transform.localPosition = Helpers.WorldToCanvas(transform.position);
        }
    }

    void OnDestroy()
    {
        instances.Remove(this);
    }

    /// <summary>
    /// The new health is encoded to a short before it is applied, so stored health takes the
    /// decoded value, not the exact difference.
    /// </summary>
    public void SubtractHealth(float a_healthLoss)
    {
        RpcSetHealthCrate(Player.SmallFloatToShort(health - a_healthLoss));
    }

    public void RpcSetHealthCrate(short a_newHealthToShort)
    {
        // The health bar animates from the old health to the new one, so it must run before health
        // is overwritten.
        float a_newHealth = Player.ShortToSmallFloat(a_newHealthToShort);

        //warning: can be negative health!
        if (healthBar)
        {
            healthBar.StartHealthLoss(health, a_newHealth, maxHealth);
        }
        ArtOnHit();

        health = a_newHealth;
    }

    public void CallTakeDamageOnMasterClient(float a_damageDealt, int a_attackerId, byte a_damageType)
    {
        TakeDamage(a_damageDealt, Controller.GetControllerFromIndex(a_attackerId), (Player.DamageTypes)a_damageType);
    }

    /// <summary>
    /// Player attacks are scaled first. Damage is then ignored during pre-game, its ending, the
    /// start countdown and after the game ends, and also when it is zero or the crate is already
    /// dead.
    /// </summary>
    public void TakeDamage(float a_damageDealt, Controller a_attacker, Player.DamageTypes a_damageType)
    {
        if (a_damageType == Player.DamageTypes.PlayerAttack)
        {
            a_damageDealt = a_damageDealt * Player.attackDamageScale;
        }
        
        if (PhotonGameController.instance.isInPreGame
            || PhotonGameController.instance.isInPreGameAlmostEnded
            || PhotonGameController.instance.isGameEnded
            || PhotonGameController.instance.isInGameStartCountdown)
        {
            return;
        }

        if (a_damageDealt == 0)
        {
            return;
        }
        if (isDead)
        {
            return;
        }

        // Damage above the remaining health takes health to zero and starts death with the
        // attacker's id and level.
        if (a_damageDealt > health)
        {
            SubtractHealth(health);

            OwningPlayerCallOnDeath(a_attacker.PlayerId, (byte)a_damageType, (byte)a_attacker.level);
            return;
        }

        SubtractHealth(a_damageDealt);
    }

    private void ArtOnHit()
    {
        animator.SetTrigger("OnHit");
        onHitPFX.SetActive(false);
        onHitPFX.SetActive(true);

        CameraShake.instance.StartCameraShakeAtPosition(StaticStrings.CameraShakes.crateHit, position);

        // The flash material stays on until the reset coroutine runs.
        rendererToFlash.material = onHitFlashMaterial;
        // Stopping the previous reset means rapid hits keep the flash on until the wait after the
        // last hit ends.
        if (onHitFlashCoroutine != null)
        {
            StopCoroutine(onHitFlashCoroutine);
        }
        onHitFlashCoroutine = StartCoroutine(DelayedResetHitFlash());
    }

    private IEnumerator DelayedResetHitFlash()
    {
        yield return hitFlashWait;
        rendererToFlash.material = defaultMaterial;
    }

    /// <summary>
    /// Sends the pips out evenly around a circle starting at 90°. Example: 4 pips give angles 90,
    /// 180, 270 and 360, so the directions are (0,1), (-1,0), (0,-1) and (1,0).
    /// </summary>
    public override void RPCOwningPlayerOnDeath(int a_killerId, byte a_damageType, byte a_killerLevel)
    {
        base.RPCOwningPlayerOnDeath(a_killerId, a_damageType, a_killerLevel);

        Vector2[] directions = new Vector2[pipsDropped];

        for (int i = 0; i < pipsDropped; i++)
        {
            float angle = (90f + ((360f / pipsDropped) * (i))) * Mathf.Deg2Rad;

            directions[i] = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
        }

        // Pips spawn at the crate's position, one per direction. A network destroy follows five
        // seconds later.
        NPCSpawner.instance.MasterClientSpawnStatPipsAtPosition(position, directions);

        DelayedDestroyManager.instance.NetworkDestroyAfterDelay(gameObject, 5f);
    }

    protected override void RpcOnDeath(int a_killerId, byte a_damageType, byte a_killerLevel)
    {
        base.RpcOnDeath(a_killerId, a_damageType, a_killerLevel);

        // A random blend value makes the death animation vary between crates.
        animator.SetFloat("DeathBlend", UnityEngine.Random.value);
        animator.SetTrigger("OnDeath");
        breakPFX.SetActive(false);
        breakPFX.SetActive(true);

        CameraShake.instance.StartCameraShakeAtPosition(StaticStrings.CameraShakes.crateDestroy, position);

        // The object is disabled after the shared death-animation wait, before the delayed network
        // destroy.
        StartCoroutine(DelayedDisable());

        // Removing the crate from the grid stops grid lookups from finding a dead crate, and its
        // health bar is destroyed with it.
        LevelManager.RemoveEntity(LevelManager.GridEntities.CRATE, this);
        Destroy(healthBar.gameObject);
    }

    private IEnumerator DelayedDisable()
    {
        yield return deathAnimWait;
        gameObject.SetActive(false);
    }
}
