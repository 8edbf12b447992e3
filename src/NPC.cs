/*
 * Drives a collectible blob: on spawn it reads its rewards from DefaultVariables, optionally
 * scales them by a level and walks a looping route of map points, and builds an art child that
 * takes its colour. A static instances list tracks live blobs so their colours can be resent to a
 * new joiner. Death runs through the Killable chain: RpcOnDeath pays score to the killer unless
 * the blob is mid-launch, then the override returns the object to SmallBlobPool and clears its
 * registrations so it can be reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using System.Linq;

public sealed class NPC : Killable
{
	[Header("Art")]
	[SerializeField] GameObject artPrefab;

	[Header("NPC Launch from player settings")]
	[SerializeField] private GameObject onHitGroundPFX;
    [SerializeField] float minAnimIdleSpeed;
    [SerializeField] float maxAnimIdleSpeed;

    private float survivalTime = -1f;

	public int colorIdx { get; private set; }

	internal int xpGain;
	/// <summary>
	/// Each cached setting is read from DefaultVariables on first access; -1 marks not yet read.
	/// </summary>
	int PipXP
	{
		get
		{
			if (a_PipXP == -1)
			{
				a_PipXP = dalratra.Singleton<DefaultVariables>.Instance.GetInt("PipXP");
			}
			return a_PipXP;
		}
	}
	int a_PipXP = -1;
	int PipScore
	{
		get
		{
			// Here 0 marks not yet read, so a stored value of 0 is looked up again on each access;
			// the value is truncated to a byte.
			if (a_PipScore == 0)
			{
				a_PipScore = (byte)dalratra.Singleton<DefaultVariables>.Instance.GetInt("PipScore");
			}
			return a_PipScore;
		}
	}
	int a_PipScore = 0;

	internal float healthGain;
	float PipHealthGain
	{
		get
		{
			if (a_PipHealthGain == -1f)
			{
				a_PipHealthGain = dalratra.Singleton<DefaultVariables>.Instance.GetFloat("PipHealthGain");
			}
			return a_PipHealthGain;
		}
	}
	float a_PipHealthGain = -1f;
	float BattleRoyalePipHealthGain
	{
		get
		{
			if (a_BattleRoyalePipHealthGain == -1f)
			{
				a_BattleRoyalePipHealthGain = dalratra.Singleton<DefaultVariables>.Instance.GetFloat(StaticStrings.VariablesKeys.battleRoyalePipHealthGain);
			}
			return a_BattleRoyalePipHealthGain;
		}
	}
	float a_BattleRoyalePipHealthGain = -1f;
	int DeadPlayerPipXP
	{
		get
		{
			if (a_DeadPlayerPipXP == -1)
			{
				a_DeadPlayerPipXP = dalratra.Singleton<DefaultVariables>.Instance.GetInt("DeadPlayerPipXP");
			}
			return a_DeadPlayerPipXP;
		}
	}
	int a_DeadPlayerPipXP = -1;
	float DeadPlayerPipHealth
	{
		get
		{
			if (a_DeadPlayerPipHealth == -1f)
			{
				a_DeadPlayerPipHealth = dalratra.Singleton<DefaultVariables>.Instance.GetFloat("DeadPlayerPipHealth");
			}
			return a_DeadPlayerPipHealth;
		}
	}
	float a_DeadPlayerPipHealth = -1f;
	float NPCLaunchFromPlayerDuration
	{
		get
		{
			if (a_NPCLaunchFromPlayerDuration == -1f)
			{
				a_NPCLaunchFromPlayerDuration = dalratra.Singleton<DefaultVariables>.Instance.GetFloat("NPCLaunchFromPlayerDuration");
			}
			return a_NPCLaunchFromPlayerDuration;
		}
	}
	float a_NPCLaunchFromPlayerDuration = -1f;
	float NPCLaunchFromPlayerHeight
	{
		get
		{
			if (a_NPCLaunchFromPlayerHeight == -1f)
			{
				a_NPCLaunchFromPlayerHeight = dalratra.Singleton<DefaultVariables>.Instance.GetFloat("NPCLaunchFromPlayerHeight");
			}
			return a_NPCLaunchFromPlayerHeight;
		}
	}
	float a_NPCLaunchFromPlayerHeight = -1f;

	internal Transform transform;
	internal bool canBeAbsorbed = true;

	byte scoreGain;
	internal NPCArtContainer artContainer;

	public static List<NPC> instances;
	/// <summary>
	/// Awake runs before OnEnable and has already added the blob, so the Contains check keeps it
	/// listed once; a blob removed on death is added again if it is re-enabled.
	/// </summary>
	private void OnEnable()
	{
		if (instances == null) instances = new List<NPC>();
		if (!instances.Contains(this))
		{
			instances.Add(this);
		}
	}


	public short m_beginIndex;
	public short m_endIndex;
	private int m_mapIndex;
	public short m_mapArrayIndex;
	private Vector3 m_offSetV3;
	private short m_level;
	private int m_baseXpGain;
	private float m_baseHealthGain;
	private byte m_baseScoreGain;

	protected override void Awake()
	{
		base.Awake();
		transform = gameObject.transform;
		if (instances == null) instances = new List<NPC>();
		instances.Add(this);
		gameObject.AddComponent<Rigidbody>().isKinematic = true;
		// A nonzero xpGain set before Awake is kept. The base values stored below are what
		// SetMapAndArrayIndex scales by level.
		if (xpGain == 0)
		{
			xpGain = PipXP;
		}
		scoreGain = (byte)PipScore;
		if (GameModeManager.instance.inBattleRoyale)
		{
			healthGain = BattleRoyalePipHealthGain;
		}
		else
		{
			healthGain = PipHealthGain;
		}
		m_baseXpGain = xpGain;
		m_baseHealthGain = healthGain;
		m_baseScoreGain = scoreGain;
	}

	public void InitWithData(object[] a_instantiationData)
	{
		if (a_instantiationData == null || a_instantiationData.Length == 0) return;
		// Four or more entries are route data: map index (int), array index (short), offset
		// (Vector3), level (short). Fewer means the first entry indexes
		// HealthPipSpawner.instances. Unboxing casts need these exact boxed types.
		if (a_instantiationData.Length >= 4)
		{
			SetMapAndArrayIndex((int)a_instantiationData[0], (short)a_instantiationData[1], (Vector3)a_instantiationData[2], (short)a_instantiationData[3]);
		}
		else
		{
			HealthPipSpawner.instances[(int)a_instantiationData[0]].spawnedPip = this;
		}
	}

	void Start()
	{
		InitialiseArtContainer();
	}

	public void InitialiseArtContainer()
	{
		var artContainerObject = Instantiate(artPrefab, transform, false);
		artContainer = artContainerObject.GetComponent<NPCArtContainer>();

		ArtContainerInitialised();
	}

	void ArtContainerInitialised()
	{
		UpdateBlobColor();
		LevelManager.UpdatePos(LevelManager.GridEntities.NPC, this);
		NPCAnimationManager.instance.OnNPCSpawned(artContainer.animScaleTarget);
	}

	void UpdateBlobColor()
	{
		// An out-of-range index leaves the colour unchanged; the tint is a random blend between
		// the colour's min and max, so blobs sharing an index still vary.
		if (colorIdx >= Global.settings.colours.Length) return;

		UnlockableColour lockableColor = Global.settings.colours[colorIdx];
		Color blobColour = Color.Lerp(lockableColor.pfxColourMin, lockableColor.pfxColourMax, Random.value);
		artContainer.SwapMaterialNPC(blobColour);
	}

	// 赋值 m_mapIndex 和 m_mapArrayIndex
	private void SetMapAndArrayIndex(int a_mapIndex, short a_mapArrayIndex, Vector3 a_offsetV3, short a_level)
	{
		m_mapIndex = a_mapIndex;
		m_mapArrayIndex = a_mapArrayIndex;
		m_offSetV3 = a_offsetV3;
		m_level = a_level;
        // Rewards and scale grow linearly with level; score is cut to a byte, so base 100 at level
        // 3 gives 300, stored as 44.
        xpGain = m_baseXpGain * m_level;
		healthGain = m_baseHealthGain * m_level;
		scoreGain = (byte)(m_baseScoreGain * (byte)m_level);

        gameObject.transform.localScale = Vector3.one * a_level;


		// The route is the run of nonzero entries around the start index. For row {9,4,6,8,0}
		// starting at 2: the forward scan ends at 3, and the backward scan stops at 1 because
		// index 0 is never checked, so begin is 1.
		for (short i = a_mapArrayIndex; i < PlayfabManager.instance.MapArrayList[a_mapIndex].Length; i++)
		{
			if (PlayfabManager.instance.MapArrayList[a_mapIndex][i] == 0) break;
			m_endIndex = i;
		}
		for (short i = a_mapArrayIndex; i > 0; i--)
		{
			if (PlayfabManager.instance.MapArrayList[a_mapIndex][i] == 0) break;
			m_beginIndex = i;
		}
		MoveNextPosition();
	}

	private void SetRoadPosition()
	{
		// Past the row end or on a zero entry the walk wraps to m_beginIndex. In the example,
		// index 4 holds 0, so after point 8 the blob returns to index 1.
		if (m_mapArrayIndex >= PlayfabManager.instance.MapArrayList[m_mapIndex].Length)
		{
			m_mapArrayIndex = (short)m_beginIndex;
		}
		short pointIndex = PlayfabManager.instance.MapArrayList[m_mapIndex][m_mapArrayIndex];
		if (pointIndex == 0)
		{
			m_mapArrayIndex = (short)m_beginIndex;
			pointIndex = PlayfabManager.instance.MapArrayList[m_mapIndex][m_mapArrayIndex];
		}
		m_nextPoint = NPCSpawner.GetBlobPosition(pointIndex) + m_offSetV3;
    }


	void MoveNextPosition()
	{
		m_mapArrayIndex++;
		SetRoadPosition();
	}

	public Vector3 m_nextPoint;


	public void UpdateMove()
	{
		// Moves 1 unit per second. The distance is taken before the step, and the next point is
		// chosen once the blob was within 0.1 units, comparing squared distances.
		float moveSpeed = 1.0f;
		float tolerance = 0.1f;

		var sqrDistanceToNextPoint = (transform.position - m_nextPoint).sqrMagnitude;

		transform.position = Vector3.MoveTowards(transform.position, m_nextPoint, Time.deltaTime * moveSpeed);

		if (sqrDistanceToNextPoint < tolerance * tolerance)
			MoveNextPosition();

		LevelManager.UpdatePos(LevelManager.GridEntities.NPC, this);
	}

	public void SetRandomColor()
	{
		// Integer Random.Range excludes its upper bound, giving 0 to highestRandomNPCColour minus
		// 1.
		int newColorIdx = Random.Range(0, Global.settings.highestRandomNPCColour);
		RpcSetColorIdx(newColorIdx);
	}

	public void SetColorIdx(int a_colorIdx)
	{
		RpcSetColorIdx(a_colorIdx);
	}

	void RpcSetColorIdx(int a_colorIdx)
	{
		colorIdx = a_colorIdx;
		// Before Start builds the art container, only the index is stored, and
		// ArtContainerInitialised applies it later.
		if (artContainer != null) UpdateBlobColor();
	}

	public void KillOnMasterClient(int a_killerId)
	{
		RpcKillOnMasterClient(a_killerId);
	}

	void RpcKillOnMasterClient(int a_killerId)
	{
		RPCOwningPlayerOnDeath(a_killerId, (byte)0, 0);
	}

	public void SpawnDeathParticles()
	{
		UnlockableColour lockableColor = Global.settings.colours[colorIdx];
		artContainer.SpawnDeathParticles(lockableColor);
	}

	public void LaunchFromPlayer(Player a_player, float a_radius)
	{
		// Scoring is off until the blob lands. The target is a random point on a horizontal disc
		// of a_radius around the blob, at its current height.
		canBeAbsorbed = false;

		Vector3 randomPointInSphere;
		Vector2 randomPointInCircle = Random.insideUnitCircle;
		randomPointInSphere = transform.position + new Vector3(randomPointInCircle.x, 0f, randomPointInCircle.y) * a_radius;
		
		RpcLaunchFromPlayerCoroutine(randomPointInSphere.x, randomPointInSphere.y, randomPointInSphere.z);
	}

	void RpcLaunchFromPlayerCoroutine(float a_endPointX, float a_endPointY, float a_endPointZ)
	{
		StartCoroutine(LaunchFromPlayerCoroutine(new Vector3(a_endPointX, a_endPointY, a_endPointZ)));
	}
	
	IEnumerator LaunchFromPlayerCoroutine(Vector3 a_endPoint)
	{
		// A launched blob pays the dead-player rewards instead of its own.
		xpGain = DeadPlayerPipXP;
		if (GameModeManager.instance.inBattleRoyale)
		{
			healthGain = BattleRoyalePipHealthGain;
		}
		else
		{
			healthGain = DeadPlayerPipHealth;
		}

		float launchDuration = NPCLaunchFromPlayerDuration;
		float maxHeight = NPCLaunchFromPlayerHeight;
		Vector3 startPos = transform.position;
		float? highestPoint = null;
		
		for (float i = 0f; i < launchDuration; i += Time.deltaTime)
		{
			Vector3 pos = Vector3.Lerp(startPos, a_endPoint, i / launchDuration);
			float height;
			// t = i*2 is in seconds and clamped by Mathf.Lerp, so the rise reaches maxHeight at
			// 0.5 s, or never if the first half is shorter. The second half records the current
			// height once and falls to 0 as (i/duration − 0.5)*2 goes from 0 to 1.
			if (i < launchDuration / 2f)
			{
				height = Mathf.Lerp(startPos.y, maxHeight, i * 2f);
			}
			else
			{
				if (!highestPoint.HasValue)
					highestPoint = transform.position.y;
				
				height = Mathf.Lerp(highestPoint.Value, 0f, (i / launchDuration - 0.5f) * 2f);
			}
			
			transform.position = new Vector3(pos.x, height, pos.z);
			yield return null;
		}
		
		// Snapping to the target restores the start height. With no navmesh point in area mask 1
		// within 0.2 units, the blob is destroyed instead of becoming collectible.
		transform.position = a_endPoint;
		if (!NavMesh.SamplePosition(transform.position, out var hit, 0.2f, 1))
		{
			Destroy(gameObject);
			yield break;
		}
		
		RpcSpawnOnHitGroundPFX();
		canBeAbsorbed = true;
	}
	void RpcSpawnOnHitGroundPFX()
	{
		LevelManager.UpdatePos(LevelManager.GridEntities.NPC, this);
		if (onHitGroundPFX && artContainer)
		{
			artContainer.SpawnColouredParticle(onHitGroundPFX, Global.settings.colours[colorIdx]);
		}
	}

	public void OnDestroy()
	{
		// Also called on recycling to drop the blob from instances and the grid.
		if (instances == null) return;

		if (instances.Contains(this))
			instances.Remove(this);
		LevelManager.RemoveEntity(LevelManager.GridEntities.NPC, this);
	}

	public static void SendAllNPCStatesToNewJoiner()
	{
		if (instances == null) return;
		for (int i = 0; i < instances.Count; i++)
		{
			instances[i].RpcSendStateToNewJoiner((byte) instances[i].colorIdx);
		}
	}

	void RpcSendStateToNewJoiner(byte a_colorIdx)
	{
		RpcSetColorIdx(a_colorIdx);
	}

	public override void RPCOwningPlayerOnDeath(int a_killerId, byte a_damageType, byte a_killerLevel)
	{
		base.RPCOwningPlayerOnDeath(a_killerId, a_damageType, a_killerLevel);
		
		// After the base death chain, the object goes back to SmallBlobPool, and isDead is reset
		// so the pooled blob can die again.
		instances.Remove(this);
		SmallBlobPool.instance.Recycle(gameObject);

		isDead = false;
		OnDestroy();
	}

	protected override void RpcOnDeath(int a_killerId, byte a_damageType, byte a_killerLevel)
	{
		base.RpcOnDeath(a_killerId, a_damageType, a_killerLevel);

		if (canBeAbsorbed)
		{
			if (artContainer) SpawnDeathParticles();
			Controller killerPlayer = Controller.GetControllerFromIndex(a_killerId);
			if (killerPlayer)
			{
				killerPlayer.AddScore(scoreGain);
				killerPlayer.PlayAudio("Pickup", "Pickup_NPC", "Pickup_NPC", transform);
			}
			else
			{
				// If the killer's Controller is not found yet, the score is retried every second
				// on CoroutineManager, so the wait does not depend on this blob's object.
				CoroutineManager.instance.StartCoroutine(OnDeathToPlayerDelayed(a_killerId));
			}
		}
	}

	IEnumerator OnDeathToPlayerDelayed(int a_killerId)
	{
		Controller killerPlayer;
		do
		{
			yield return CoroutineManager.oneSecondWait;
			killerPlayer = Controller.GetControllerFromIndex(a_killerId);
		} while (killerPlayer == null);
		killerPlayer.AddScore(scoreGain);
	}
}
