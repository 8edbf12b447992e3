/*
 * Base for grid-tracked objects that can die, giving LevelManager their grid coordinates and
 * position and keeping an isDead flag.
 */
using UnityEngine;

public abstract class Killable : MonoBehaviour, LevelManager.IGridItem
{
	public bool isDead { get; protected set; }

	LevelManager.GridCoords _gridCoords = new LevelManager.GridCoords();
	public LevelManager.GridCoords gridCoords => _gridCoords;
	public Vector3 position => transform.position;


	protected virtual void Awake()
	{
		isDead = false;
	}

	public void OwningPlayerCallOnDeath(int a_killerId, byte a_damageType, byte a_killerLevel)
	{
		RPCOwningPlayerOnDeath(a_killerId, a_damageType, a_killerLevel);
		isDead = true;
	}


	public virtual void RPCOwningPlayerOnDeath(int a_killerId, byte a_damageType, byte a_killerLevel)
	{
		// The guard lets RpcOnDeath run once per life, however many death calls arrive.
		if (!isDead)
		{
			isDead = true;
			RpcOnDeath(a_killerId, a_damageType, a_killerLevel);
		}
	}

	protected virtual void RpcOnDeath(int a_killerId, byte a_damageType, byte a_killerLevel)
	{
		isDead = true;
	}
}
