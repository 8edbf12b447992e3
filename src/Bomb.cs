/*
 * Drives a thrown bomb from spawn to explosion. The bomb moves at constant speed along its forward
 * axis, raises a child object along a curve to draw the arc, shrinks the shadow and fades in the
 * landing indicators, then explodes once it has covered the throw distance. Start and Update read
 * thrower and throwSpeed, so InitWithOwnerIDAndDamage has to run before the first frame. Explode
 * damages bots and crates found through the level grid, then checks the local player separately by
 * distance, plays audio, and deactivates and destroys the bomb.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{
	#region Variables and Const
	[Header("Hierarchy")]
	[SerializeField]
	private Transform bombHierarchy;
	[SerializeField]
	private Transform shadowHierarchy;
	[SerializeField]
	private Transform scalingIndicatorHierarchy;
	[SerializeField]
	private Transform bombMarker;
	[SerializeField]
	private AnimationCurve scalingAnimCurve;
	[SerializeField]
	private SpriteRenderer[] fadingIndicatorRenderers;
	[SerializeField]
	private Transform[] iconHierarchies;
	[SerializeField]
	private Vector3 iconRotation;
	[SerializeField]
	private ColourBasedOnFriendly[] colorsBasedOnFriendly;

	[Header ("Movement")]
	[SerializeField]
	private AnimationCurve throwAnimCurve;
	[SerializeField]
	private float shadowScaleMult = 0.5f;

	private Vector3 childBombPos = Vector3.zero;
	private readonly Vector3 vec3One = Vector3.one;

	[Header("PFX")]
	[SerializeField]
	private GameObject castPFX;
	[SerializeField]
	private GameObject destroyPFX;

	private int ownerID;
	private int teamID;
	private int damage;
	private float throwSpeed;
	private float distanceTravelled;
	private float damageRadius;
	private Color fadeColor;

	private float throwHeight = 2f;
	private float throwDistance = 6f;
	private float throwDuration = 1f;

	private Controller thrower;

	#endregion
	#region MonoBehaviour
	private void Awake()
	{
		throwHeight = dalratra.Singleton<DefaultVariables>.Instance.GetFloat("BombHeight");
		throwDistance = dalratra.Singleton<DefaultVariables>.Instance.GetFloat("BombDistance");
		throwDuration = dalratra.Singleton<DefaultVariables>.Instance.GetFloat("BombDuration");
	}

	public void InitWithOwnerIDAndDamage(int a_id, int a_damage)
	{
		ownerID = a_id;

        thrower = Controller.GetControllerFromIndex(ownerID);

        teamID = thrower.team;

		damage = a_damage;

		distanceTravelled = 0;

		// With a distance of 6 and a duration of 1, the speed is 6 units per second, so the bomb
		// lands one duration after the throw.
		throwSpeed = throwDistance / throwDuration;

		for (int i = 0; i < iconHierarchies.Length; i++)
		{
			iconHierarchies[i].rotation = Quaternion.Euler (iconRotation);
		}

		SphereCollider thisCollider = GetComponent<SphereCollider>();
		// The collider radius becomes the explosion's damage radius.
		if (thisCollider == null)
			throw new UnityException("Sphere Collider component not found on " + Helpers.GetFullName(transform));

        damageRadius = thisCollider.radius;

        for (int i = 0; i < colorsBasedOnFriendly.Length; i++)
            colorsBasedOnFriendly[i].Refresh(thrower.IsFriendlyToLocalPlayer());

        // Only the colour of the first renderer is kept; Update changes its alpha and writes it to
        // every renderer.
        fadeColor = fadingIndicatorRenderers[0].color;

        // Running one Update applies the arc, shadow scale and indicator alpha at once, and also
        // advances the bomb by one frame's distance.
        Update();
	}

	private void Start()
	{
		if (!thrower.isBot)
        {
			AudioController.Play("Pickup_Grenade_Throw", thrower.controlledPlayer.position);
		}
        else
        {
			AudioController.Play("Pickup_Grenade_Throw_NPC", thrower.transform.position);
		}

        // create cast PFX
        if (castPFX != null)
        {
            Instantiate(castPFX, transform.position, transform.rotation);
        }
		// The indicator is placed at the landing point along the bomb's own facing, then
		// reparented so it stays put while the bomb moves.
		scalingIndicatorHierarchy.position = transform.position + transform.forward * throwDistance;
		bombMarker.localPosition = scalingIndicatorHierarchy.localPosition;
		scalingIndicatorHierarchy.transform.parent = transform.parent;
		bombMarker.transform.parent = transform.parent;
	}

    private void OnDisable()
    {
        // create destroy PFX
        if (destroyPFX != null)
        {
            Instantiate(destroyPFX, transform.position, transform.rotation);
        }
    }

	private void Update()
	{
		float frameMoveVal = throwSpeed * Time.deltaTime;

		transform.position = transform.position + (transform.forward * frameMoveVal);

		distanceTravelled += frameMoveVal;
		float normalisedDistance = distanceTravelled / throwDistance;

		float normalisedThrowAnimHeight = throwAnimCurve.Evaluate (normalisedDistance);

		childBombPos.y = throwHeight * normalisedThrowAnimHeight;

		bombHierarchy.transform.localPosition = childBombPos;

		// At the top of the arc, with a curve value of 1 and a multiplier of 0.5, the shadow is
		// drawn at half size.
		float normalisedScaleVal = 1f - (normalisedThrowAnimHeight * shadowScaleMult);
		shadowHierarchy.localScale = vec3One * normalisedScaleVal;

		// The alpha follows progress, so the indicators go from clear at the throw to opaque at
		// the landing point; halfway gives 0.5.
		fadeColor.a = normalisedDistance;
		for (int i = 0; i < fadingIndicatorRenderers.Length; i++)
		{
			fadingIndicatorRenderers[i].color = fadeColor;
		}

		// The comparison is strict, so the explosion waits for the frame in which the travelled
		// distance passes throwDistance.
		if (normalisedDistance > 1f)
		{
			Explode();
		}
	}

	private void Explode()
	{
		Vector3 explodePosition = transform.position;

		CameraShake.instance.StartCameraShakeAtPosition(
			StaticStrings.CameraShakes.bomb, 
			explodePosition);

		PlayerController localInstance = PlayerController.localInstance;

		// The result list belongs to the local PlayerController and is refilled by each query, so
		// it is read right after each call.
		LevelManager.GetEntitiesInRadiusOfPosition(
			explodePosition, 
			damageRadius,
			LevelManager.GridEntities.PLAYER, 
			ref localInstance.radiusCheckResults);

		byte bombKillCount = 0;
		for (int i = 0; i < localInstance.radiusCheckResults.Count; i++)
		{
			Player playerHit = localInstance.radiusCheckResults[i] as Player;

            if (playerHit.controller.isBot)
            {

                // A bot is hit if it is on another team, or if teams are off, and it is never the
                // thrower.
                if (playerHit.controller.team != teamID ||  !GameModeManager.instance.teamsEnabled)
                {
                    if (playerHit.controller != thrower)
                    {
                        if (!playerHit.isDead)
                        {
                            float maxHP = playerHit.maxHealth;
                            // Damage is a percentage of max health: a damage value of 25 takes 50
                            // from a bot with 200 max health.
                            playerHit.TakeDamage(maxHP * damage * 0.01f, thrower, Player.DamageTypes.Bomb);
                            // The counter only counts targets whose health is at or below zero
                            // after this hit.
                            if (playerHit.health <= 0)
                            {
                                bombKillCount++;
                            }
                        }
                    }
                }
            }
		}

		LevelManager.GetEntitiesInRadiusOfPosition(
			explodePosition,
            damageRadius,
			LevelManager.GridEntities.CRATE,
			ref localInstance.radiusCheckResults);

		for (int i = 0; i < localInstance.radiusCheckResults.Count; i++)
		{
			StatPipCrate crateHit = localInstance.radiusCheckResults[i] as StatPipCrate;
			if (!crateHit.isDead)
			{
				// All crates share one static max health, so the same percentage gives every crate
				// the same damage.
				float maxHP = StatPipCrate.maxHealth;
				crateHit.TakeDamage(maxHP * damage * 0.01f, thrower, Player.DamageTypes.Bomb);
			}
		}
		if (thrower is PlayerController)
		{
			// The RPC is sent when the kill count reaches the threshold of a KillMultipleWithBomb
			// entry, and the break sends it at most once.
			for (int i = 0; i < dalratra.Singleton<MedalTypesStats>.Instance.stats.Length; i++)
			{
				if (dalratra.Singleton<MedalTypesStats>.Instance.stats[i].MedalType == MedalTypes.KillMultipleWithBomb
					&& bombKillCount >= dalratra.Singleton<MedalTypesStats>.Instance.stats[i].Value1)
				{
					(thrower as PlayerController).RpcCheckForBombKillMedal(bombKillCount);
					break;
				}
			}
		}

		// The loop above only hits bots, so the local human is checked here against its controlled
		// player.
		if (localInstance != thrower)
		{
            if (localInstance.team != teamID || !GameModeManager.instance.teamsEnabled)
            {
                if (localInstance.controlledPlayer != null)
                {
                    // Passing the squared radius lets the test use sqrMagnitude; a radius of 3
                    // becomes 9.
                    CheckForHittingPlayer(localInstance.controlledPlayer, thrower, (damageRadius * damageRadius));
                }
            }
		}

		if (thrower != null && thrower.isBot == false)
		{
			AudioController.Play("Pickup_Grenade_Explode", explodePosition);
		}
		else
		{
			AudioController.Play("Pickup_Grenade_Explode_NPC", explodePosition);
		}

		// Putting the indicators back under the bomb means they are deactivated and destroyed
		// along with it.
		scalingIndicatorHierarchy.transform.parent = transform;
		bombMarker.transform.parent = transform;
		// Deactivating fires OnDisable, which spawns the destroy effect; the object itself is
		// removed 5 seconds later.
		gameObject.SetActive(false);
		Destroy(gameObject, 5f);
	}

    private void CheckForHittingPlayer(Player _player, Controller a_owningController, float a_radiusSqr)
    {
        // The test is strict, so a player exactly at the radius takes no damage.
        if ((_player.transform.position - transform.position).sqrMagnitude < a_radiusSqr)
        {
            float maxHP = _player.maxHealth;
            _player.TakeDamage(maxHP * damage * 0.01f, a_owningController, Player.DamageTypes.Bomb);
        }
    }

	#region RPCs

	#endregion
	#endregion
}
