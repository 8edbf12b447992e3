/*
 * Runs one pickup spawn point. On wake it creates its platform and its own copies of the effects,
 * and it instantiates pickups as children of itself. Each call to UpdateSpawner may re-enable a
 * registered pickup when its real-time deadline passes, or, for flag and magic bomb spawners, when
 * the item is absent and not held. Pickups are registered through AddToDictionaryIfNecessary, and
 * PickupCollected starts the next timer. Every spawner that is alive is kept in the static
 * instances list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PickupSpawner : MonoBehaviour
{
    /// <summary>
    /// Each spawner adds itself in Awake and removes itself in OnDestroy.
    /// </summary>
    public static List<PickupSpawner> instances = new List<PickupSpawner>();
    
    [Header("Tuning (Set both times to 0 for no/manual respawning)")]
    public Pickup.Types pickupOverride = Pickup.Types.None;
    
    [Header("Prefabs")]
    [SerializeField]
    PickupPlatform spawnerPrefab;
    [SerializeField]
    GameObject onSpawnCompletePFX;
    [SerializeField]
    ParticleSystem pickupSpawnedIdlePFX;

    public byte id { get; private set; }

    ParticleSystem[] childIdlePFX;
    
    /// <summary>
    /// Holds the first pickup registered for each type. SpawnOrReEnable looks pickups up here, so a
    /// type must be registered before it can be enabled.
    /// </summary>
    Dictionary<Pickup.Types, Pickup> spawnedPickup = new Dictionary<Pickup.Types, Pickup>();
    
    PickupPlatform spawnedSpawner;

    /// <summary>
    /// Holds the absolute real-time deadline in seconds, where 0 means no respawn is pending.
    /// respawnTimeWrapsAround marks a deadline that was stored offset by uint.MaxValue/1000.
    /// </summary>
    double respawnTime;
    float respawnDuration;

    int MagicBombIntervalDuration;
    bool respawnTimeWrapsAround;

    /// <summary>
    /// Ensures only one delayed RefreshMagicBomb is queued at a time. It is cleared when one is
    /// scheduled and set again whenever a pickup is enabled.
    /// </summary>
    bool isRefreshMagicBomb = true;

    internal bool hasSpawnedFlag = false;
    internal bool hasSpawnedMagicBlob = false;
    
    void Awake()
    {
        // Flag and magic bomb spawners use FlagSpawnTime in every game mode, while other spawners
        // pick a duration for the current mode.
        if (pickupOverride == Pickup.Types.Flag || pickupOverride == Pickup.Types.MagicBomb)
        {
            respawnDuration = DefaultVariables.Instance.GetFloat("FlagSpawnTime");
        }
        else
        {
            switch (GameModeManager.instance.gameMode)
            {
                case GameModeManager.GameMode.TEAM_5V5:
                    respawnDuration = DefaultVariables.Instance.GetFloat("PickupRespawnTime_TEAM_5V5");
                    break;
                case GameModeManager.GameMode.INFINITI:
                    respawnDuration = DefaultVariables.Instance.GetFloat("PickupRespawnTime_INFINITI");
                    break;
                default:
                    respawnDuration = DefaultVariables.Instance.GetFloat("PickupRespawnTime");
                    break;
            }
        }
        
        // The value is truncated to whole seconds and is used as the Invoke delay for magic bomb
        // refreshes.
        MagicBombIntervalDuration = (int)DefaultVariables.Instance.GetFloat("MagicBombIntervalDuration");
        
        spawnedSpawner = Instantiate(spawnerPrefab.gameObject).GetComponent<PickupPlatform>();
        Helpers.ParentAndResetTransform(spawnedSpawner.transform, transform);

        if (onSpawnCompletePFX)
        {
            // Replaces the prefab reference with a child instance, so the later SetActive calls
            // act on this copy.
            onSpawnCompletePFX = Object.Instantiate(onSpawnCompletePFX, transform.position, transform.rotation, transform);
            onSpawnCompletePFX.SetActive(false);
        }

        if (pickupSpawnedIdlePFX)
        {
            pickupSpawnedIdlePFX = Object.Instantiate(pickupSpawnedIdlePFX.gameObject, transform.position, transform.rotation, transform).GetComponent<ParticleSystem>();
            
            // GetComponentsInChildren includes the root system as well, so the root's emission is
            // also covered by this array.
            childIdlePFX = pickupSpawnedIdlePFX.GetComponentsInChildren<ParticleSystem>();
            SetIdlePFXEnabled(false);
        }
        
        // Starts the first timer at wake, and OnCountdownEnded starts it again later.
        SetNextSpawnTime();
        instances.Add(this);
    }

    public void InitWithID(byte a_id)
    {
        id = a_id;
    }

    public void SetIdlePFXEnabled(bool a_enabled)
    {
        if (childIdlePFX != null)
        {
            foreach(ParticleSystem pfx in childIdlePFX)
            {
                var emissionModule = pfx.emission;
                emissionModule.enabled = a_enabled;
            }
        }
        
        if (pickupSpawnedIdlePFX != null)
        {
            var emissionModule = pickupSpawnedIdlePFX.emission;
            emissionModule.enabled = a_enabled;
        }
    }

    void SetNextSpawnTime()
    {
        // A zero duration means manual respawning, so no deadline is set.
        if (respawnDuration == 0)
        {
            respawnTime = 0;
            return;
        }
        
        double currentTime = Time.realtimeSinceStartup;

        // A deadline past uint.MaxValue/1000 (about 4294967.295 s) is stored offset. For example,
        // a duration of 30 at time 4294960 exceeds 4294937.295, so respawnTime becomes 4294960 -
        // 4294967.295 + 30 = 22.705 with the wrap flag set.
        if (currentTime > ((double) uint.MaxValue / 1000.0 - respawnDuration))
        {
            respawnTime = ((double) currentTime - (double) uint.MaxValue / 1000.0 + respawnDuration);
            respawnTimeWrapsAround = true;
        }
        else
        {
            respawnTime = Time.realtimeSinceStartup + respawnDuration;
            respawnTimeWrapsAround = false;
        }
    }

    bool IsTimeGreaterThanRespawnTime ()
    {
        if (respawnTimeWrapsAround == false)
        {
            return Time.realtimeSinceStartup > respawnTime;
        }
        else
        {
            // A wrapped deadline counts as reached only within 1000 seconds after it. A deadline
            // of 22.705, for example, is met only between 22.705 and 1022.705.
            return Time.realtimeSinceStartup > respawnTime && Time.realtimeSinceStartup < respawnTime + 1000;
        }
    }

    void OnDestroy()
    {
        if (instances.Contains(this))
        {
            instances.Remove(this);
        }
    }

    public void UpdateSpawner()
    {
        if (PhotonGameController.instance.isGameEnded) { return; }

        // Flag spawners take this path only once hasSpawnedFlag is set. Until then they fall
        // through to the timed branch below.
        if (pickupOverride == Pickup.Types.Flag &&
            hasSpawnedFlag)
        {
            if (spawnedPickup.ContainsKey(pickupOverride) && spawnedPickup[pickupOverride].gameObject.activeSelf == true)
            {
                // The bar shows empty while the flag is active in the world and full otherwise.
                spawnedSpawner.UpdateBar(0, 1);
            }
            else
            {
                spawnedSpawner.UpdateBar(1, 1);

                if (Flag.playerHoldingFlag == null && 
                    PhotonGameController.instance.isInPreGame == false) //To prevent flag spawning in the same place that mage spawns as round starts
                {
                    SpawnOrReEnable();
                }
            }
        }
        else if (pickupOverride == Pickup.Types.MagicBomb &&
            hasSpawnedMagicBlob)
        {
            if (spawnedPickup.ContainsKey(pickupOverride) && spawnedPickup[pickupOverride].gameObject.activeSelf == true)
            {
                spawnedSpawner.UpdateBar(0, 1);
            }
            else
            {
                spawnedSpawner.UpdateBar(1, 1);

                if (MagicBomb.playerHoldingMagicBomb == null &&
                    PhotonGameController.instance.isInPreGame == false && isRefreshMagicBomb)//To prevent magicBomb spawning in the same place that mage spawns as round starts
                {
                    Debug.LogError("pickupSpawner  2");
                    // Schedules a respawn after MagicBombIntervalDuration seconds, and clearing
                    // the gate stops later calls from queueing more.
                    Invoke("RefreshMagicBomb", MagicBombIntervalDuration);
                    isRefreshMagicBomb = false;
                    RefreshMagicBombCountdown.Instance.RefreshMagicBomb();
                }
            }
        }
        else
        {
            // A zero duration, or a game that is not playing, keeps the bar full and skips timed
            // spawns.
            if (respawnDuration == 0 || PhotonGameController.instance.isGamePlaying == false)
            {
                spawnedSpawner.UpdateBar(1, 1);
                return;
            }

            spawnedSpawner.UpdateBar(respawnTime - Time.realtimeSinceStartup, respawnDuration);

            if (respawnTime != 0 &&
                IsTimeGreaterThanRespawnTime())
            {
                SpawnOrReEnable();
                // Clearing the deadline stops repeated spawns until PickupCollected or
                // OnCountdownEnded sets a new one.
                respawnTime = 0;
            }
        }
    }
    private void RefreshMagicBomb()
    {
        SpawnOrReEnable();
        isRefreshMagicBomb = true;
    }

    void SpawnOrReEnable()
    {
        // Nothing is enabled during the pre-game, the start countdown or the end of the pre-game.
        if (PhotonGameController.instance.isInGameStartCountdown || PhotonGameController.instance.isInPreGame || PhotonGameController.instance.isInPreGameAlmostEnded) { return; }

        // Uses the override type when one is set and otherwise a random type from PickupStats.
        // Either way, that type must already be in spawnedPickup or the lookup throws.
        Pickup.Types typeToSpawn = pickupOverride != Pickup.Types.None ? pickupOverride : PickupStats.Instance.GetRandomPickupToSpawn();
        spawnedPickup[typeToSpawn].SetEnabled();
        isRefreshMagicBomb = true;
    }

    public void InitialSpawnPickups()
    {
        if (pickupOverride != Pickup.Types.None)
        {
            // An override spawner creates only its single pickup type, parented to the spawner and
            // centred on it.
            GameObject pickup = Instantiate(Resources.Load<GameObject>(PickupStats.Instance.allPickupStats[pickupOverride].prefabName), transform.position, Quaternion.identity);
            pickup.GetComponent<Pickup>().InitWithSpawnerID(id);
            pickup.transform.parent = transform;
            pickup.transform.localPosition = Vector3.zero;
            return;
        }

        // Creates one pickup for each type whose spawnProbability is above prevProb. Since
        // prevProb stays 0, every type with a positive probability gets an instance that can be
        // re-enabled later.
        float prevProb = 0.0f;
        foreach (KeyValuePair<Pickup.Types, PickupStats.PickupInfo> keyValuePair in PickupStats.Instance.allPickupStats)
        {
            if (keyValuePair.Value.spawnProbability - prevProb > 0)
            {
                GameObject spawnedObject = Instantiate(Resources.Load<GameObject>(keyValuePair.Value.prefabName), transform.position, Quaternion.identity);
                spawnedObject.GetComponent<Pickup>().InitWithSpawnerID(id);
                spawnedObject.transform.parent = transform;
                spawnedObject.transform.localPosition = Vector3.zero;
            }
        }
    }

    public void AddToDictionaryIfNecessary(Pickup a_pickup)
    {
        // Keeps the first pickup for each type and ignores any later pickup of the same type.
        if (spawnedPickup.ContainsKey(a_pickup.pickupType) == false)
        {
            spawnedPickup.Add(a_pickup.pickupType, a_pickup);
        }
    }

    public void ShowSpawnPFX()
    {
        if (onSpawnCompletePFX)
        {
            // Deactivating first makes the effect restart even if it is still active.
            onSpawnCompletePFX.SetActive(false);
            onSpawnCompletePFX.SetActive(true);
        }
        
        SetIdlePFXEnabled(true);

        AudioController.Play("Pickup_Spawn", transform.position);
    }

    public void OnCountdownEnded()
    {
        SetNextSpawnTime();

        if (pickupOverride == Pickup.Types.Flag)
        {
            StartCoroutine(ShowFlagAlmostSpawnedPopupAfterDelay());
        }
    }

    IEnumerator ShowFlagAlmostSpawnedPopupAfterDelay ()
    {
        int timeBeforeFlagToShowPopup = DefaultVariables.Instance.GetInt("TimeBeforeFlagToShowPopup");
        // Waits until timeBeforeFlagToShowPopup seconds before the respawn duration ends. A
        // duration of 60 and a popup time of 10, for example, shows the popup after 50 seconds.
        yield return new WaitForSeconds(respawnDuration - timeBeforeFlagToShowPopup);
        HUDManager.instance.teamFeed.ShowFlagAboutToSpawn(timeBeforeFlagToShowPopup);
    }

    public void PickupCollected()
    {
        // Starts the next respawn timer, then switches the idle effects off.
        SetNextSpawnTime();
        
        if (pickupSpawnedIdlePFX)
        {
            var emissionModule = pickupSpawnedIdlePFX.emission;
            SetIdlePFXEnabled(false);
        }
    }
}
