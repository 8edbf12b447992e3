/*
 * Base class for collectable items on the level grid. Awake registers the pickup in a static list
 * and reads its name, sprite and prefab name from the stats entry for pickupType, which subclasses
 * override. InitWithSpawnerID links the pickup to its spawner by id, spawns the art and places the
 * pickup on the grid. Start hides the pickup, so every pickup begins inactive until SetEnabled
 * shows it; Collect hides it again and notifies the spawner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Responsible for setting up a pickup and interacting with the spawner 
/// </summary>
public class Pickup : MonoBehaviour, LevelManager.IGridItem
{
	public static List<Pickup> instances = new List<Pickup>();
    private LevelManager.GridCoords _gridCoords = new LevelManager.GridCoords();

	[Header("Prefab To Spawn")]
	[SerializeField]
	private GameObject artPrefab;

	[SerializeField]
	private GameObject onCollectedPFX;

    private PickupSpawner spawner;

    public enum Types
    {
        None = -1,
        HealthSmall,
        HealthMedium,
        HealthLarge,
        Bomb,
        Flag,
        Shield,
		Spike,
        MagicBomb,
        Total
    }

    public string pickupName { get; private set; }
    public Sprite sprite { get; private set; }
    public string prefabName { get; private set; }

	/// <summary>
	/// The base returns None, so the stats lookup in Awake depends on each subclass's override.
	/// </summary>
	public virtual Pickup.Types pickupType { get { return Pickup.Types.None; } }

	/// <summary>
	/// An inactive pickup counts as dead, so the same flag covers both hidden and collected
	/// pickups.
	/// </summary>
	public bool isDead { get { return gameObject.activeSelf == false; } }

	private bool initialised = false;

	#region Positions
	public LevelManager.GridCoords gridCoords { get { return _gridCoords; } }
    public Vector3 position { get { return transform.position; } }
	#endregion

	#region MonoBehaviour
	protected virtual void Awake()
	{
        instances.Add(this);

        PickupStats.PickupInfo info = dalratra.Singleton<PickupStats>.Instance.allPickupStats[pickupType];
        pickupName = info.name;
        sprite = Resources.Load<Sprite>(info.spriteName);
        prefabName = info.prefabName;
    }

	public void InitWithSpawnerID(byte a_spawnerID)
	{
		byte id = a_spawnerID;
		// The loop does not stop at the first match, so the last spawner with this id is used.
		for (int i = 0; i < PickupSpawner.instances.Count; i++)
		{
			if (PickupSpawner.instances[i].id == id)
			{
				spawner = PickupSpawner.instances[i];
			}
		}

		if (spawner == null)
		{
			throw new UnityException("Pickup '" + gameObject.name + "' could not find PickupSpawner id '" + id + "'");
		}

		spawner.AddToDictionaryIfNecessary(this);

		GameObject.Instantiate(artPrefab, transform, false);

		LevelManager.UpdatePos(LevelManager.GridEntities.PICKUP, this);
	}

	private void Start()
	{
		// initialised becomes true only here, so a Collect call before Start does nothing.
		gameObject.SetActive(false);
		initialised = true;
	}

	private void OnDestroy()
	{
		if (instances.Contains(this))
        {
			instances.Remove(this);
        }

		LevelManager.RemoveEntity(LevelManager.GridEntities.PICKUP, this);
	}

	public void SetEnabled()
	{
		RpcPickupSetEnabled();
	}

	protected virtual void RpcPickupSetEnabled()
	{
		gameObject.SetActive(true);

		spawner.ShowSpawnPFX();
		// The flag-spawned message is shown only once per spawner, on that spawner's first flag.
		if ((spawner.hasSpawnedFlag == false) && (spawner.pickupOverride == Types.Flag))
		{
			spawner.hasSpawnedFlag = true;
            HUDManager.instance.teamFeed.ShowFlagSpawned();

        }
		if ((spawner.hasSpawnedMagicBlob == false) && (spawner.pickupOverride == Types.MagicBomb))
		{
			spawner.hasSpawnedMagicBlob = true;
        }
	}

	public void Collect(Controller a_collectingPlayer)
	{
		if (!initialised)
			return;

		gameObject.SetActive(false);
		if (spawner != null)
			spawner.PickupCollected();

        SpawnDeathParticles();
    }

    public void SpawnDeathParticles()
    {
        // spawn death particles
        if (onCollectedPFX)
        {
            GameObject o = Instantiate(onCollectedPFX, transform.position, Quaternion.identity);
            // The collect effect is destroyed 5 seconds after it spawns.
            Destroy(o, 5f);
        }
    }

	#endregion

	#region RPCs
	#endregion
}
