/*
 * Fades a grass patch while the local player is inside it and keeps a static list of all patches.
 * Enter and exit calls start a fade through SetPlayerInsideState, Update advances it each frame,
 * and when the fade ends the state settles on Inside or Outside. _Alpha is written to the shared
 * material, so every renderer using that material changes with it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Grass : MonoBehaviour {
	public static List<Grass> instances = new List<Grass>();
	
	internal int patchIndex;
	public MeshRenderer renderer;
	public MeshRenderer extraRenderer;
	PlayerInsideState state;
	float timeToLerpFor = -1f;
	float lastSetLerpAlpha = 1f;
	enum PlayerInsideState
	{
		Inside,
		InsideFading,
		OutsideFading,
		Outside
	}

	[SerializeField]
	Material playerInside;
	[SerializeField]
	Material playerOutside;
	[SerializeField]
	float playerInsideAlphaFadeValue;
	[SerializeField]
	float playerInsideAlphaFadeDuration;
	float lerpStartAlpha;

	void Awake() {
		// The index is the patch's list position when it registers; GrassHideable uses these same
		// numbers to index Grass.instances.
		patchIndex = instances.Count;
		instances.Add(this);
		state = PlayerInsideState.Outside;
	}
	void OnDestroy() {
		instances.Remove(this);
	}

	void Update() {
		// timeToLerpFor starts at -1 and only a fade sets it positive, so nothing runs between
		// fades.
		if (timeToLerpFor > 0) {
			timeToLerpFor -= Time.deltaTime;

			switch (state) {
				case PlayerInsideState.InsideFading:
					// t is 1 minus remaining over duration, clamped by Mathf.Lerp: with duration
					// 0.5, 0.2 left, start 1 and target 0.3, t is 0.6 and alpha is 0.58.
					lastSetLerpAlpha = Mathf.Lerp(lerpStartAlpha, playerInsideAlphaFadeValue,
						1f - timeToLerpFor / playerInsideAlphaFadeDuration);

					renderer.sharedMaterial.SetFloat("_Alpha", lastSetLerpAlpha);
					if (extraRenderer) {
						extraRenderer.sharedMaterial.SetFloat("_Alpha", lastSetLerpAlpha);
					}

					if (timeToLerpFor <= 0) {
						SetPlayerInsideState(PlayerInsideState.Inside);
					}
					break;

				case PlayerInsideState.OutsideFading:
					lastSetLerpAlpha = Mathf.Lerp(lerpStartAlpha, 1f,
						1f - timeToLerpFor / playerInsideAlphaFadeDuration);

					renderer.sharedMaterial.SetFloat("_Alpha", lastSetLerpAlpha);
					if (extraRenderer) {
						extraRenderer.sharedMaterial.SetFloat("_Alpha", lastSetLerpAlpha);
					}

					if (timeToLerpFor <= 0) {
						SetPlayerInsideState(PlayerInsideState.Outside);
					}
					break;
			}
		}
	}
	void SetPlayerInsideState(PlayerInsideState a_state) {
		// A repeat call for the current state returns here, so a second enter does not restart the
		// fade.
		if (state == a_state) return;

		// Only leaving Outside swaps in playerInside, so going from OutsideFading to InsideFading
		// keeps that material and the new fade starts from the last alpha.
		switch (state) {
			case PlayerInsideState.Outside:
				renderer.sharedMaterial = playerInside;
				if (extraRenderer) {
					extraRenderer.sharedMaterial = playerInside;
				}
				break;
		}
		state = a_state;
		switch (state) {
			case PlayerInsideState.Outside:
				renderer.sharedMaterial = playerOutside;
				if (extraRenderer) {
					extraRenderer.sharedMaterial = playerOutside;
				}
				break;
			case PlayerInsideState.Inside:
				renderer.sharedMaterial.SetFloat("_Alpha", playerInsideAlphaFadeValue);
				if (extraRenderer) {
					extraRenderer.sharedMaterial.SetFloat("_Alpha", playerInsideAlphaFadeValue);
				}
				lastSetLerpAlpha = playerInsideAlphaFadeValue;
				break;
			case PlayerInsideState.InsideFading:
			case PlayerInsideState.OutsideFading:
				timeToLerpFor = playerInsideAlphaFadeDuration;
				lerpStartAlpha = lastSetLerpAlpha;
				break;
		}
	}

	public void OnLocalPlayerEnter() {
		SetPlayerInsideState(PlayerInsideState.InsideFading);
	}
	public void OnLocalPlayerExit() {
		SetPlayerInsideState(PlayerInsideState.OutsideFading);
	}
}
