/*
 * Drives the visuals of one character model whose parent carries a Player: material flashes for
 * hits, charge, counter and invincibility, snapped eye texture offsets, the local reticle colour,
 * the equipped weapon and cosmetics, animator calls and pooled death particles. EquipItems must
 * run its flashing setup before any flash other than NotFlashing can show, because it builds the
 * renderer list and saved materials that SetFlashState swaps between. Until then, other flash
 * requests are dropped. Update advances three things each frame: the invincibility blink, the
 * hit/charge countdown and the eye expressions. Particle pools are static and keyed by prefab
 * name, so every instance shares them until ResetRecyclePools clears them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ArtContainer : MonoBehaviour
{
	public string deathPrefabName = string.Empty;

	[Header("Prefabs")]
	public GameObject deathPFXPrefab;
	public GameObject Crown;

	[Header("Hierarchy - Required")]
	public UnitArtObject artObject;
	public Renderer blobInnerRenderer;

	[Header("Hierarchy - Optional")]
	[SerializeField]
	private Renderer blobOuterRenderer;
	public Renderer reticleRenderer;

	[Header("Flashing")]
	public Material onHitFlashMaterial;
	public Material onHitDeathWallMaterial;
	public float onHitFlashDuration;
	public Material onChargeIncreasedMaterial;
	public float onChargeIncreasedFlashDuration;
	public Material counterFlashMaterial;
	public float onCounterFlashGoldTime;
	public float onCounterFlashNormalTime;
	public float invincibleVisibleFlashDuration;
	public float invincibleInvisibleFlashDuration;

	[Header("Tuning")]
	public float scaleLerpDuration = 0.2f;

	[Header("Eye Expressions")]
	[SerializeField]
	private bool eyesUseUVsDirectly;
	public Renderer[] eyesRenderer;
	[SerializeField]
	private Transform[] eyesAnimController;
	[SerializeField]
	private Vector2[] eyeUVs;
	/// <summary>
	/// Snapped UVs from the previous UpdateEyeExpressions call, one per eye renderer; a new UV is
	/// only applied when it equals the value stored here.
	/// </summary>
	private Vector2[] lastFrameEyeUVs;

	/// <summary>
	/// Shared by every ArtContainer, with one RecycleStack per prefab name, so two prefabs with the
	/// same name share a pool.
	/// </summary>
	private static Dictionary<string, RecycleStack> pfxPools = new Dictionary<string, RecycleStack>();

	public GameObject weaponHierarchy { get; private set; }
	[HideInInspector]
	public Player attachedPlayer;
	[NonSerialized]
	public Animator weaponAnimator;
	public WeaponLocator weaponLocator { get; private set; }

	[Space(10)]
	[SerializeField]
	private Renderer[] renderersToNotFlashOnHit;

	/// <summary>
	/// Renderers that SetFlashState swaps; index i lines up with savedMaterials[i], and both are
	/// rebuilt together in EquipItems.
	/// </summary>
	private List<Renderer> childRenderersForFlashing;
	/// <summary>
	/// Material arrays captured in EquipItems, which the resting states reassign; stays null until
	/// EquipItems runs its flashing setup.
	/// </summary>
	private Material[][] savedMaterials;
	/// <summary>
	/// One countdown in seconds shared by hit and charge flashes; a later OnHit or
	/// OnChargeIncreased overwrites it.
	/// </summary>
	private float timeLeftToFlash;
	/// <summary>
	/// Countdown for the current invincibility blink phase; Awake seeds it with
	/// invincibleVisibleFlashDuration.
	/// </summary>
	private float currentInvincibleInvisibleTime;
	private float currentCounterInvisibleTime;
	private FlashState flashing = FlashState.NotFlashing;

	// effects
	[HideInInspector]
	public BoostTrail boostTrail;

	// reticle
	private Material reticleMaterial;
	/// <summary>
	/// Starts at Default (0), so a first UpdateReticleColor(Default) changes nothing.
	/// </summary>
	private ReticleColors reticleColor;

	//============================================================
	// End of Inspector

	// eyes
	private Material[][] eyesMaterials;

	[HideInInspector]
	public bool isChangingScale;

	/// <summary>
	/// Drops every pool from the shared dictionary.
	/// </summary>
	public static void ResetRecyclePools()
	{
		pfxPools.Clear();
	}

	void Awake()
	{
		// Requires a parent; the Player found there, possibly null, is what the invincibility, bot
		// and reticle checks consult.
		attachedPlayer = transform.parent.GetComponent<Player>();

		if (eyesRenderer != null)
		{
			lastFrameEyeUVs = new Vector2[eyesRenderer.Length];

			eyesMaterials = new Material[eyesRenderer.Length][];
			for (int i = 0; i < eyesRenderer.Length; ++i)
			{
				// Renderer.materials gives this renderer its own material instances, so the
				// offsets set later touch only these eyes.
				eyesMaterials[i] = eyesRenderer[i].materials;
			}
		}

		// Seeds the blink timer, so the first blink switch comes after the visible duration.
		currentInvincibleInvisibleTime = invincibleVisibleFlashDuration;
	}

	void Start()
	{
		// Only the local player keeps its reticle; other characters have it switched off, and
		// reticleMaterial stays null for them.
		if (attachedPlayer && attachedPlayer.controller && reticleRenderer != null)
		{
			// Set up reticle
			if (attachedPlayer.controller.isMe)
			{
				reticleMaterial = reticleRenderer.sharedMaterial;
			}
			else
			{
				reticleRenderer.gameObject.SetActive(false);
			}
		}
	}

	//============================================================
	// Updates

	void Update()
	{
		// The condition groups as (player invincible) or (state InvincibleOn). After invincibility
		// ends, the blink keeps running until it next reaches InvincibleOff, which reactivates the
		// hidden meshes.
		if (attachedPlayer && attachedPlayer.controller.IsInvincible() || flashing == FlashState.InvincibleOn)
		{
			UpdateInvincibilityFlash();
		}

		// Hit flash
		if (timeLeftToFlash > 0f)
		{
			UpdateHitFlashing();
		}
		else if (flashing == FlashState.Hit || flashing == FlashState.Hit_DeathWall)
		{
			// Clears a hit state that has no time left; with onHitFlashDuration 0, OnHit sets Hit
			// with a zero timer and this branch clears it on the next frame.
			SetFlashState(FlashState.NotFlashing);
		}

		if (eyesRenderer != null && eyesRenderer.Length != 0)
		{
			UpdateEyeExpressions();
		}
	}

	//--------------------
	// Updates on hit / charge flashing
	void UpdateHitFlashing()
	{
		// Counts down by frame time; on passing below zero it forces NotFlashing whatever the
		// state is, ChargeUp included.
		timeLeftToFlash -= Time.deltaTime;
		if (timeLeftToFlash < 0f)
		{
			SetFlashState(FlashState.NotFlashing);
		}
	}


	//--------------------
	// Updates flashing state
	private void SetFlashState(FlashState a_flashing)
	{
		// We may not have initialized artContainer fully by this point
		if (a_flashing != FlashState.NotFlashing && savedMaterials == null)
		{
			// Without savedMaterials there is nothing to restore, so any flash requested before
			// the flashing setup in EquipItems is ignored; NotFlashing still passes.
			return;
		}

		FlashState oldFlashing = flashing;
		flashing = a_flashing;

		// The three resting states all restore the same saved materials, so moving between them
		// needs no work.
		if ((flashing == FlashState.CounterOff
		|| flashing == FlashState.InvincibleOff
		|| flashing == FlashState.NotFlashing)
		&& (oldFlashing == FlashState.CounterOff
		|| oldFlashing == FlashState.InvincibleOff
		|| oldFlashing == FlashState.NotFlashing))
		{
			return;
		}

		// Turn off the actual mesh when currently invincible - give a flashing shield effect instead
		for (int i = 0; i < artObject.transform.childCount; ++i)
		{
			// Every direct child of artObject is hidden while InvincibleOn and shown in every
			// other state.
			artObject.transform.GetChild(i).gameObject.SetActive(flashing != FlashState.InvincibleOn);
		}

		switch (flashing)
		{
			case FlashState.NotFlashing:
			case FlashState.CounterOff:
			case FlashState.InvincibleOff:
				// Restores by index, relying on childRenderersForFlashing and savedMaterials
				// having the same length and order.
				for (int i = 0; i < childRenderersForFlashing.Count; ++i)
				{
					childRenderersForFlashing[i].sharedMaterials = savedMaterials[i];
				}
				break;
			case FlashState.ChargeUp:
				// Each flash case fills every material slot of every listed renderer with one
				// material, keeping the slot count so that restoration lines up.
				for (int i = 0; i < childRenderersForFlashing.Count; ++i)
				{
					Material[] mats = childRenderersForFlashing[i].sharedMaterials;
					for (int j = 0; j < mats.Length; ++j)
					{
						mats[j] = onChargeIncreasedMaterial;
					}
					childRenderersForFlashing[i].sharedMaterials = mats;
				}
				break;
			case FlashState.Hit:
				for (int i = 0; i < childRenderersForFlashing.Count; ++i)
				{
					Material[] mats = childRenderersForFlashing[i].sharedMaterials;
					for (int j = 0; j < mats.Length; ++j)
					{
						mats[j] = onHitFlashMaterial;
					}
					childRenderersForFlashing[i].sharedMaterials = mats;
				}
				break;
			case FlashState.Hit_DeathWall:
				for (int i = 0; i < childRenderersForFlashing.Count; ++i)
				{
					Material[] mats = childRenderersForFlashing[i].sharedMaterials;
					for (int j = 0; j < mats.Length; ++j)
					{
						mats[j] = onHitDeathWallMaterial;
					}
					childRenderersForFlashing[i].sharedMaterials = mats;
				}
				break;
			case FlashState.CounterOn:
				for (int i = 0; i < childRenderersForFlashing.Count; ++i)
				{
					Material[] mats = childRenderersForFlashing[i].sharedMaterials;
					for (int j = 0; j < mats.Length; ++j)
					{
						mats[j] = counterFlashMaterial;
					}
					childRenderersForFlashing[i].sharedMaterials = mats;
				}
				break;
		}
	}

	public void SetBlockFlash(bool a_flashing)
	{
		// Acts only on a change: turning on while already CounterOn, or off while in any other
		// state, returns early. Turning on overrides whatever flash is running, and turning off
		// goes to NotFlashing.
		if (a_flashing && flashing == FlashState.CounterOn)
		{
			return;
		}
		if (!a_flashing && flashing != FlashState.CounterOn)
		{
			return;
		}
		SetFlashState(a_flashing
			? FlashState.CounterOn
			: FlashState.NotFlashing);
	}

	//--------------------
	// Update invincibility flashing
	void UpdateInvincibilityFlash()
	{
		// Alternates phases. When the timer reaches zero in InvincibleOn, it switches to
		// InvincibleOff for invincibleInvisibleFlashDuration; otherwise it switches to
		// InvincibleOn for invincibleVisibleFlashDuration. With 0.1 and 0.2, the meshes hide for
		// 0.1 s, show for 0.2 s, and so on. A running Hit or ChargeUp flash is replaced at the
		// next switch.
		currentInvincibleInvisibleTime -= Time.deltaTime;
		if (currentInvincibleInvisibleTime <= 0)
		{
			if (flashing == FlashState.InvincibleOn)
			{
				currentInvincibleInvisibleTime = invincibleInvisibleFlashDuration;
				SetFlashState(FlashState.InvincibleOff);
			}
			else
			{
				currentInvincibleInvisibleTime = invincibleVisibleFlashDuration;
				SetFlashState(FlashState.InvincibleOn);
			}
		}
	}

	//--------------------
	// Updates the eye/lid expressions
	public void UpdateEyeExpressions()
	{
		// Guarded here as well, because the method is public and may be called outside Update.
		if (eyesRenderer == null || eyesRenderer.Length == 0)
		{
			return;
		}

		for (int i = 0; i < eyesMaterials.Length; ++i)
		{
			// Snaps each eye to a 0.33 grid from the negated controller position. For example,
			// localPosition (-0.5, -0.33) gives (0.5, 0.33); divided by 0.33 that is about (1.52,
			// 1), rounded to (2, 1), and times 0.33 it becomes (0.66, 0.33).
			Vector2 eyeUV = new Vector2(-eyesAnimController[i].localPosition.x, -eyesAnimController[i].localPosition.y);

			// because we're at (0, 0, 0), it doesn't register as a non-zero number. undo the frame update
			if (Mathf.Abs(eyeUV.x) < 0.01f || Mathf.Abs(eyeUV.y) < 0.01f)
			{
				// If either component is under 0.01 in magnitude, both are multiplied by 100
				// before snapping.
				eyeUV *= 100f;
			}

			// convert to pixel units
			eyeUV /= 0.33f;
			
			// rounding magic to get sharp positions. We can't use floor/ceil alone due to float imprecision in the controller
			eyeUV = new Vector2(Mathf.Round(eyeUV.x), Mathf.Round(eyeUV.y));
			
			// convert to USV
			eyeUV *= 0.33f;
			
			// apply - if we're not going to update the artContainer eye position, then update the eyes
			if (eyeUV == lastFrameEyeUVs[i])
			{
				// A snapped UV is written only when it equals the previous frame's, so a new
				// position must hold for two consecutive calls before the material moves.
				for (int j = 0; j < eyesMaterials[i].Length; ++j)
				{
					// Direct mode uses the snapped UV as the offset. Otherwise the controller's x
					// times 100, truncated to int, picks an entry of eyeUVs; x 0.02 selects
					// eyeUVs[2].
					if (eyesUseUVsDirectly)
					{
						eyesMaterials[i][j].SetTextureOffset("_MainTex", eyeUV);	// use input UV position as material offset
					}
					else
					{
						// find eye order by checking through eyeUVs array (materials are order dependent)
						eyesMaterials[i][j].SetTextureOffset("_MainTex", eyeUVs[(int)(eyesAnimController[i].localPosition.x * 100f)]);
					}
				}
			}
			
			// Stored on every call, whether or not it was applied.
			lastFrameEyeUVs[i] = eyeUV;			// keep track of this for latency check
		}
	}

	//============================================================
	// External

	public void SwapMaterial(Material a_innerMat, Material a_outerMat)
	{
		// The outer renderer is optional; without it only the inner material changes.
		blobInnerRenderer.sharedMaterial = a_innerMat;

		if (blobOuterRenderer != null)
		{
			blobOuterRenderer.sharedMaterial = a_outerMat;
		}
	}

	public void UpdateReticleColor(ReticleColors a_color)
	{
		// The material is only touched on a change; reticleMaterial is set in Start only for the
		// local player's character.
		if (reticleColor != a_color)
		{
			reticleColor = a_color;

			switch (reticleColor)
			{
				case ReticleColors.Default:
					reticleMaterial.color = Color.white;
					break;

				case ReticleColors.Stronger:
					reticleMaterial.color = Global.settings.playerReticleColorStronger;
					break;

				case ReticleColors.Weaker:
					reticleMaterial.color = Global.settings.playerReticleColorWeaker;
					break;

				default:
					// Any value outside the three known colours throws.
					throw new UnityException("Unhandled Reticle Color " + reticleColor);
			}
		}
	}

	public void ClearItems()
	{
		// Each locator is optional and skipped when missing; a missing artObject skips everything.
		if (!artObject)
		{
			return;
		}

		if (artObject.weaponLocator)
		{
			artObject.weaponLocator.RemoveAllChildren();
		}

		if (artObject.leftHandLocator)
		{
			artObject.leftHandLocator.RemoveAllChildren();
		}

		if (artObject.hatLocator)
		{
			artObject.hatLocator.RemoveAllChildren();
		}

		if (artObject.faceLocator)
		{
			artObject.faceLocator.RemoveAllChildren();
		}

		if (artObject.tailLocator)
		{
			artObject.tailLocator.RemoveAllChildren();
		}
	}

	// spawned items
	internal Transform spawnedLeftHand, spawnedHat, spawnedFace, spawnedTail;

	/// <summary>
	/// Rebuilds the weapon, shield and cosmetics under artObject's locators, then rebuilds the
	/// flash renderer lists. A null weapon info leaves the current weapon and shield untouched. The
	/// hat, face and tail locators are always cleared, so passing null for one of them removes that
	/// item. Each spawned hierarchy must carry the locator component its slot expects, or an
	/// exception is thrown.
	/// </summary>
	public void EquipItems(UnlockableWeapon a_weaponInfo, UnlockablePrefab a_hatInfo, UnlockablePrefab a_faceInfo, UnlockablePrefab a_tailInfo)
	{
		if (a_weaponInfo != null)
		{
			// we'll basically only ever want to destroy the object if we're actually switching weapons; purge before item selection screen, when weapons are switching a lot
			if (weaponHierarchy != null)
			{
				Destroy(weaponHierarchy);
			}

			artObject.weaponLocator.RemoveAllChildren();
			// The shared single-handed prefab is instantiated under the weapon locator, keeping
			// local coordinates; the specific weapon model is equipped into it below.
			weaponHierarchy = Instantiate(Global.settings.weaponPrefabSingleHanded, artObject.weaponLocator, false);

			// character to avoid players hitting other characters
			Helpers.SetLayerRecursively(weaponHierarchy, LayerMask.NameToLayer("Weapon"));
			// The whole weapon goes on the Weapon layer first, then each particle system
			// underneath is moved to Character.
			foreach (ParticleSystem particle in weaponHierarchy.GetComponentsInChildren<ParticleSystem>())
			{
				Helpers.SetLayerRecursively(particle.gameObject, LayerMask.NameToLayer("Character"));
			}

			weaponAnimator = weaponHierarchy.GetComponentInChildren<Animator>();
			if (weaponAnimator == null)
			{
				throw new UnityException("Could not find Animator component anywhere under weapon prefab '" + weaponHierarchy.name + "'");
			}
			else if (attachedPlayer && attachedPlayer.controller.isBot)
			{
				// Bots animate even when off screen.
				weaponAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
			}

			weaponLocator = weaponHierarchy.GetComponent<WeaponLocator>();
			if (weaponLocator == null)
			{
				throw new UnityException("Could not find Weapon Locator component anywhere under weapon prefab '" + weaponHierarchy.name + "'");
			}
			weaponLocator.EquipItem(a_weaponInfo.weaponPrefab);

			// assign damage/control to the controller
			if (attachedPlayer != null && weaponLocator.weaponArt != null)
			{
				// Hands the weapon art the player's controller when both exist.
				weaponLocator.weaponArt.SetPlayer(attachedPlayer.controller);
			}

			// equip left hand (shield)
			artObject.leftHandLocator.RemoveAllChildren();
			// The left hand is cleared on every weapon change, so a weapon without a
			// leftHandPrefab leaves no shield.
			if (a_weaponInfo.leftHandPrefab != null)
			{
				GameObject shieldHierarchy = Instantiate(Global.settings.shieldPrefab, artObject.leftHandLocator, false);
				
				// set shield's layer to the parent (character)'s layer
				Helpers.SetLayerRecursively(shieldHierarchy, artObject.leftHandLocator.gameObject.layer);
				ArtLocator weaponLocator = shieldHierarchy.GetComponent<ArtLocator>();
				if (weaponLocator == null)
				{
					throw new UnityException("Could not find Art Locator component anywhere under left hand prefab '" + shieldHierarchy.name + "'");
				}
				spawnedLeftHand = weaponLocator.EquipItem(a_weaponInfo.leftHandPrefab);
			}
		}

		// Hat
		artObject.hatLocator.RemoveAllChildren();
		if (a_hatInfo != null && a_hatInfo.prefab != null)
		{
			GameObject hatHierarchy = Instantiate(Global.settings.hatPrefab, artObject.hatLocator, false);

			// set hat's layer to the parent (character)'s layer
			Helpers.SetLayerRecursively(hatHierarchy, artObject.hatLocator.gameObject.layer);
			ArtLocator cosmeticLocator = hatHierarchy.GetComponent<ArtLocator>();
			if (cosmeticLocator == null)
			{
				throw new UnityException("Could not find Art Locator component anywhere under hat prefab '" + hatHierarchy.name + "'");
			}
			spawnedHat = cosmeticLocator.EquipItem(a_hatInfo.prefab);
		}

		// Eyewear / Mask
		artObject.faceLocator.RemoveAllChildren();
		if (a_faceInfo != null && a_faceInfo.prefab != null)
		{
			GameObject faceWearHierarchy = Instantiate(Global.settings.facePrefab, artObject.faceLocator, false);

			// set face wear's layer to the parent (character)'s layer
			Helpers.SetLayerRecursively(faceWearHierarchy, artObject.faceLocator.gameObject.layer);
			ArtLocator cosmeticLocator = faceWearHierarchy.GetComponent<ArtLocator>();
			if (cosmeticLocator == null)
			{
				throw new UnityException("Could not find Art Locator component anywhere under face prefab '" + faceWearHierarchy.name + "'");
			}
			spawnedFace = cosmeticLocator.EquipItem(a_faceInfo.prefab);
		}

		// Tail
		artObject.tailLocator.RemoveAllChildren();
		if (a_tailInfo != null && a_tailInfo.prefab != null)
		{
			GameObject tailHierarchy = Instantiate(Global.settings.tailPrefab, artObject.tailLocator, false);
			
			// set tail's layer to the parent (character)'s layer
			Helpers.SetLayerRecursively(tailHierarchy, artObject.tailLocator.gameObject.layer);
			ArtLocator accessoryLocator = tailHierarchy.GetComponent<ArtLocator>();
			if (accessoryLocator == null)
			{
				throw new UnityException("Could not find Weapon Locator component anywhere under tail prefab '" + tailHierarchy.name + "'");
			}
			spawnedTail = accessoryLocator.EquipItem(a_tailInfo.prefab);
		}

		// Set up for flashing recursion
		if (attachedPlayer != null && PhotonGameController.instance.isGamePlaying)
		{
			// Flash lists are built only for a player in a running game; otherwise the previous
			// lists, or null, remain.
			childRenderersForFlashing = new List<Renderer>(GetComponentsInChildren<Renderer>());

			// remove any renderers marked that we don't want to flash
			for (int i = 0; i < childRenderersForFlashing.Count; ++i)
			{
				Renderer r = childRenderersForFlashing[i];
				// While scanning renderersToNotFlashOnHit, either a match or a
				// ParticleSystemRenderer removes the renderer.
				for(int j = 0; j < renderersToNotFlashOnHit.Length; ++j)
				{
					if (renderersToNotFlashOnHit[j] == r || r is ParticleSystemRenderer)
					{
						childRenderersForFlashing.RemoveAt(i);
						// Steps back so the element that shifted into slot i is checked next.
						--i;
						break;
					}
				}
			}

			// save original materials so that we can swap materials back quickly
			savedMaterials = new Material[childRenderersForFlashing.Count][];
			for (int i = 0; i < childRenderersForFlashing.Count; ++i)
			{
				// Captured after all items are equipped, so the restore state includes the new
				// weapon and cosmetics.
				savedMaterials[i] = childRenderersForFlashing[i].sharedMaterials;
			}
		}
	}

	// Updates animations based on what happened
	public void SetAnimTrigger(string a_triggerName, string a_weaponTriggerName = null)
	{
		artObject.playerAnimator.SetTrigger(a_triggerName);

		// The weapon trigger is optional and needs the weaponAnimator set by EquipItems.
		if (!string.IsNullOrEmpty(a_weaponTriggerName))
		{
			weaponAnimator.SetTrigger(a_weaponTriggerName);
		}
	}

	public void ResetAnimTrigger(string a_triggerName)
	{
		artObject.playerAnimator.ResetTrigger(a_triggerName);
	}

	public void SetAnimBool(string a_triggerName, bool a_value)
	{
		artObject.playerAnimator.SetBool(a_triggerName, a_value);
	}

	public void SetMoveSpeed(bool a_isRunning)
	{
		// The animator only ever receives 1 for running or 0 otherwise.
		artObject.playerAnimator.SetFloat("MoveSpeed", a_isRunning ? 1f : 0f);
	}

	//============================================================
	// Special FX

	// on hit and knockback, play PFX and anim
	public void OnHit(bool a_deathWall)
	{
		// A new flash material is applied only when no flash is running, but the timer is reset in
		// every case. A hit during a charge flash therefore keeps the charge material and runs for
		// onHitFlashDuration.
		if (timeLeftToFlash <= 0f)
		{
			if (a_deathWall)
			{
				SetFlashState(FlashState.Hit_DeathWall);
			}
			else
			{
				SetFlashState(FlashState.Hit);
			}
		}
		timeLeftToFlash = onHitFlashDuration;
	}

	public void OnChargeIncreased()
	{
		if (timeLeftToFlash <= 0f)
		{
			SetFlashState(FlashState.ChargeUp);
		}

		// Follows the same pattern as OnHit: an active flash keeps its material and only its
		// duration is replaced.
		timeLeftToFlash = onChargeIncreasedFlashDuration;
	}

	public void SpawnDeathParticles(UnlockableColour a_colour = null)
	{
		SpawnColouredParticle(deathPFXPrefab, a_colour);
	}

	public void SpawnColouredParticle(GameObject a_pfxPrefab, UnlockableColour a_colour)
	{
		if (a_pfxPrefab != null)
		{
			// Pools are created lazily, one per prefab name.
			if (!pfxPools.ContainsKey(a_pfxPrefab.name))
			{
				pfxPools.Add(a_pfxPrefab.name, new RecycleStack());
			}
			RecycleStack pool = pfxPools[a_pfxPrefab.name];

			GameObject pfxObj = pool.RetrieveOrCreate(a_pfxPrefab);
			// Spawned at this object's position and, when a player is attached, scaled to the
			// player's scale.
			pfxObj.transform.position = transform.position;
			if (attachedPlayer)
			{
				pfxObj.transform.localScale = attachedPlayer.transform.localScale;
			}

			ColourBasedOnBlob colourObj = pfxObj.GetComponent<ColourBasedOnBlob>();
			// With a colour and a ColourBasedOnBlob, the object receives the pool and returns
			// itself once its particles die; otherwise it is destroyed after 10 seconds instead of
			// being returned.
			if (a_colour != null && colourObj != null)
			{
				colourObj.Init(a_colour.innerMaterial, a_colour.outerMaterial, a_colour.pfxColourMin, a_colour.pfxColourMax, a_colour.pfxColourGradientOverride, pool);
			}
			else
			{
				Destroy(pfxObj, 10f);
			}

			// Runs after the position and scale are set above.
			PFXGravityBasedOnScale gravity = pfxObj.GetComponent<PFXGravityBasedOnScale>();
			if (gravity != null)
			{
				gravity.Init();
			}
		}
	}

	//============================================================
	// Callbacks for completion of actions

	private void DeathAnimationComplete()
	{
		// Looks up the Player on the parent again instead of using attachedPlayer.
		transform.parent.GetComponent<Player>().OnDeathAnimationComplete();
	}

	public void OnAttackBegin(int a_attacknumber)
	{
		attachedPlayer.currentAttackNumber = a_attacknumber;
		// Attack 4 enlarges the weapon by weaponHierarchyScale, and attack 3 calls
		// AddAttack3Move(10, 0.3); OnAttackFinish undoes the scale.
		if (a_attacknumber == 4)
		{
			weaponHierarchy.transform.localScale = Global.settings.weaponHierarchyScale * Vector3.one;
		}
		else if (a_attacknumber == 3)
		{
			attachedPlayer.AddAttack3Move(10f, 0.3f);
		}
	}

	public void OnAttackFinish(int a_attacknumber)
	{
		// Resets the attack number and the weapon scale after any attack, not only attack 4.
		attachedPlayer.currentAttackNumber = 0;
		weaponHierarchy.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Values passed through SetFlashState: NotFlashing, CounterOff and InvincibleOff all show the
	/// saved materials, and InvincibleOn hides artObject's children.
	/// </summary>
	public enum FlashState
	{
		NotFlashing = 0,
		Hit = 1,
		Hit_DeathWall = 2,
		ChargeUp = 3,
		CounterOn = 4,
		CounterOff = 5,
		InvincibleOn = 6,
		InvincibleOff = 7,
	}

	public enum ReticleColors
	{
		Default = 0,
		Stronger = 1,
		Weaker = 2,
	}
}
