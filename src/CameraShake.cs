/*
 * Shakes a camera transform, and optionally extra transforms scaled per entry, by a sine-wave
 * offset that fades out over a timed shake. Inspector flags place each component in one of three
 * static slots. Starting a shake stores the ShakeInfo and an end time, and may trigger vibration.
 * LateUpdate then writes the shrinking offset each frame until the time runs out, when Reset
 * returns everything to zero. The positional variant weakens the shake by the distance from the
 * local player's controlled object.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
	[System.Serializable]
	public class OtherThingToShake {
		public float shakeScale;
		public Transform shakeObject;
	}
	[Header("Hierarchy")]
	[SerializeField]
	private Transform cameraTransform;
	[SerializeField]
	private OtherThingToShake[] otherThingsToShake;
	[SerializeField]
	private bool isPregameCamera;
	[SerializeField]
	private bool isChestCamera;

	private ShakeInfo currentShake;
	/// <summary>
	/// Uses unscaled real time, so a shake still runs and ends while Time.timeScale is zero.
	/// </summary>
	private float shakeEndTime;
	private Vector3 shakeOffset;

	internal bool hapticFeedbackEnabled;

	public static CameraShake instance;
	public static CameraShake pregameInstance;
	public static CameraShake chestInstance;
	/// <summary>
	/// The pregame flag is checked before the chest flag, so an object with both set fills only the
	/// pregame slot; a second object for the same slot throws.
	/// </summary>
	void Awake () {
		if (this.isPregameCamera) {
			if (CameraShake.pregameInstance != null) {
				throw new UnityException ("Singleton instance already exists");
			}
			CameraShake.pregameInstance = this;
		} else if (this.isChestCamera) {
			if (CameraShake.chestInstance != null) {
				throw new UnityException ("Singleton instance already exists");
			}
			CameraShake.chestInstance = this;
		} else {
			if (CameraShake.instance != null) {
				throw new UnityException ("Singleton instance already exists");
			}
			CameraShake.instance = this;
		}

		// Defaults to enabled when nothing is stored, because the fallback is 1.
		this.hapticFeedbackEnabled = PlayfabPrefs.GetInt (StaticStrings.PlayerPrefsKeys.hapticFeedbackEnabled, 1) == 1;

            this.Reset();
	}

	/// <summary>
	/// Puts the camera and every non-null extra transform back at local origin, so their resting
	/// position is their parent's origin.
	/// </summary>
	public void Reset () {
		this.currentShake = null;
		this.shakeEndTime = 0.0f;
		this.shakeOffset = Vector3.zero;
		this.cameraTransform.localPosition = this.shakeOffset;

		if (this.otherThingsToShake != null) {
			for (int i = 0; i < this.otherThingsToShake.Length; ++i) {
				if (this.otherThingsToShake [i] != null && this.otherThingsToShake [i].shakeObject != null) {
					this.otherThingsToShake [i].shakeObject.localPosition = Vector3.zero;
				}
			}
		}
	}

	public void StartCameraShake (string a_cameraShake, bool a_forceNoVibrate = false) {
		this.StartCameraShake (dalratra.Singleton<CameraShakeStats>.Instance.GetShakeInfo (a_cameraShake), a_forceNoVibrate);
	}
	/// <summary>
	/// A new shake replaces any running one and restarts the timer rather than adding to it;
	/// hapticDuration is seconds, so 0.25 becomes 250 ms.
	/// </summary>
	void StartCameraShake (ShakeInfo a_cameraShake, bool a_forceNoVibrate = false) {
		this.currentShake = a_cameraShake;
		this.shakeEndTime = Time.realtimeSinceStartup + this.currentShake.duration;

		if (!a_forceNoVibrate && this.hapticFeedbackEnabled) {
			Vibration.Vibrate ((long)(a_cameraShake.hapticDuration * 1000.0f));
		}
	}

	public void StartCameraShakeAtPosition (string a_cameraShake, Vector3 a_position) {
		if (!PlayerController.localInstance || PlayerController.localInstance.controlledPlayer == null) {
			return;
		}
		ShakeInfo cameraShakeData = dalratra.Singleton<CameraShakeStats>.Instance.GetShakeInfo (a_cameraShake);
		float sqrDistanceFromCaster = (a_position - PlayerController.localInstance.controlledPlayer.transform.position).sqrMagnitude;
		float radiusSquared = cameraShakeData.shakeRadius * cameraShakeData.shakeRadius;
		// Falloff is quadratic: with radius 10 and distance 5 the ratio is 1 - 25/100 = 0.75,
		// scaling both amplitudes and haptic time; at or beyond the radius nothing happens.
		if (sqrDistanceFromCaster < radiusSquared) {
			float shakeRatio = 1.0f - (sqrDistanceFromCaster / radiusSquared);
			ShakeInfo aoeShakeData = new ShakeInfo (cameraShakeData.duration, cameraShakeData.shakeAmountHorizontal * shakeRatio, cameraShakeData.speedHorizontal, cameraShakeData.shakeAmountVertical * shakeRatio, cameraShakeData.speedVertical, 0.0f, cameraShakeData.hapticDuration * shakeRatio);
			this.StartCameraShake (aoeShakeData);
		}
	}

	void LateUpdate () {
		if (this.currentShake != null) {
			float timeRemaining = this.shakeEndTime - Time.realtimeSinceStartup;
			if (timeRemaining < 0.0f) {
				this.Reset ();
			} else {
				// Falls linearly from 1 to 0; with a duration of 0.5 and 0.25 left it is 0.5. An
				// axis with zero amount keeps its previous offset.
				float shakeMultiplier = timeRemaining / this.currentShake.duration;
				if (this.currentShake.shakeAmountHorizontal != 0.0f) {
					this.shakeOffset.x = Mathf.Sin (timeRemaining * this.currentShake.speedHorizontal) * this.currentShake.shakeAmountHorizontal * shakeMultiplier;
				}
				if (this.currentShake.shakeAmountVertical != 0.0f) {
					this.shakeOffset.y = Mathf.Sin (timeRemaining * this.currentShake.speedVertical) * this.currentShake.shakeAmountVertical * shakeMultiplier;
				}
			}
			this.cameraTransform.localPosition = this.shakeOffset;

			if (this.otherThingsToShake != null) {
				for (int i = 0; i < this.otherThingsToShake.Length;++i) {
					this.otherThingsToShake[i].shakeObject.localPosition = this.shakeOffset * this.otherThingsToShake [i].shakeScale;
				}
			}
		}
	}
}
