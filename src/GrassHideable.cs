/*
 * Hides objects that stand in grass from a viewer who cannot see into the same patches, by moving
 * them between layers. Each instance registers in a static list and keeps two sets of Grass
 * indices: the patches it stands in and the patches it can see into. UpdateVisibility checks each
 * instance's first set against the viewer's second set and calls SetVisible only when the result
 * changes, which fires onHidden or onVisible.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GrassHideable : MonoBehaviour {
	public static List<GrassHideable> instances = null;
	
	[SerializeField]
	GameObject targetGameObject;
	[SerializeField]
	int childOverrideLayer = -1;
	int selfLayer;

	public Action onHidden;
	public Action onVisible;

	/// <summary>
	/// These dictionaries serve as index sets; only their keys are read here.
	/// </summary>
	internal Dictionary<int,byte> currentGrassIndices = new Dictionary<int, byte>();
	/// <summary>
	/// Stays null until UpdateLocalPlayer runs, and OnDestroy triggers that when it is needed.
	/// </summary>
	internal bool? isLocalPlayer = null;
	internal Dictionary<int,byte> visibleGrassIndices = new Dictionary<int, byte>();

	internal bool visible = true;

	static readonly Vector3 offset = Vector3.up * 20f;
	const bool useGrass = false;

	void Awake() {

		if (instances == null) {
			instances = new List<GrassHideable>();
		}

		if (targetGameObject == null) {
			targetGameObject = gameObject;
		}
		selfLayer = targetGameObject.layer;

		instances.Add(this);

		SphereCollider sp = GetComponent<SphereCollider>();
		if (sp) {
			sp.enabled = false;
		}

		enabled = false;

	}
	
	void UpdateLocalPlayer() {

		if (PlayerController.localInstance &&
			PlayerController.localInstance.controlledPlayer &&
			PlayerController.localInstance.controlledPlayer.grassHideable == this) {

			isLocalPlayer = true;

		} else {
			isLocalPlayer = false;
		}

	}

	void OnDestroy() {

		if (instances.Contains(this)) {
			instances.Remove(this);
		}

		if (isLocalPlayer.HasValue == false) {
			UpdateLocalPlayer();
		}

		// Both sets are cleared before UpdateVisibility, so anything still checked against this
		// instance's sets counts as hidden if it stands in grass.
		if (isLocalPlayer == true) {

			foreach (var kp in visibleGrassIndices) {
				// Keys are indices into Grass.instances; the count check skips any index that is
				// now out of range.
				if (Grass.instances.Count > kp.Key) {
					Grass.instances[kp.Key].OnLocalPlayerExit();
				}
			}

			currentGrassIndices.Clear();
			visibleGrassIndices.Clear();
			VignetteColourChange.instance.OnExitGrass();
			UpdateVisibility();
		}
	}

	void SetVisible(bool a_visible) {

		visible = a_visible;

		if (a_visible) {

			if (childOverrideLayer >= 0) {
				Helpers.SetLayerRecursively(targetGameObject, childOverrideLayer, false);
				targetGameObject.layer = selfLayer;
			} else {
				Helpers.SetLayerRecursively(targetGameObject, selfLayer, true);
			}

			if (onVisible != null) {
				onVisible();
			}

		} else {
			// Hiding moves the whole hierarchy onto layer 11; showing it again restores the cached
			// layer.
			Helpers.SetLayerRecursively(targetGameObject, 11, true);
			if (onHidden != null) {
				onHidden();
			}
		}
	}

	public static void UpdateVisibility() {
		// instances is null until some Awake has run, so this needs at least one registered
		// instance first.
		for (int i = 0; i < instances.Count; i++) {
			Dictionary<int,byte> lookup;
			if (CameraLerp.instance.overrideLerpTarget) {
				// in kill cam
				lookup = CameraLerp.instance.overrideLerpTarget.grassHideable.visibleGrassIndices;
				
			} else if (PlayerController.localInstance && PlayerController.localInstance.controlledPlayer) {
				lookup = PlayerController.localInstance.controlledPlayer.grassHideable.visibleGrassIndices;
				
			} else {
				lookup = new Dictionary<int, byte>();
			}

			bool shouldBeVisible = true;

			// Standing in {2,5} while the viewer sees {2} hides the object; a viewer who sees
			// {2,5,7} shows it; an object standing in no patch is always shown.
			foreach (var kp in instances[i].currentGrassIndices) {
				if (!lookup.ContainsKey(kp.Key)) {
					shouldBeVisible = false;
					break;
				}
			}

			if (shouldBeVisible != instances[i].visible) {
				instances[i].SetVisible(shouldBeVisible);
			}
		}
	}

	public bool IsVisibleToPlayer(Player a_player) {

		bool visible = true;

		foreach (var kp in currentGrassIndices) {
			if (!a_player.grassHideable.visibleGrassIndices.ContainsKey(kp.Key)) {
				visible = false;
				break;
			}
		}
		
		return visible;
	}
}
