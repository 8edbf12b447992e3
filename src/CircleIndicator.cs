/*
 * Sizes a circle mesh so its world radius equals a given radius, then colours it by whether its
 * controller is friendly to the local player.
 */
using UnityEngine;

public class CircleIndicator : MonoBehaviour {
	[SerializeField]
	private float meshRadius;
	private float radius;
	[SerializeField]
	private ColourBasedOnFriendly colorBasedOnFriendly;

	public void Initialise (Controller a_playerController, float a_radius) {
		this.radius = a_radius;
		// Divides out the parent's world x scale: radius 3, meshRadius 0.5 and parent scale 2 give
		// 3 / 1 = 3.
		float scaleX = a_radius / (this.meshRadius * this.transform.parent.lossyScale.x);
		this.transform.localScale = new Vector3 (scaleX, scaleX, scaleX);

		this.colorBasedOnFriendly.Refresh (a_playerController.IsFriendlyToLocalPlayer ());
	}

	/// <summary>
	/// Reapplies the stored radius, since the parent's scale may have changed.
	/// </summary>
	public void OnPlayerLevelUp () {
		float scaleX = this.radius / (this.meshRadius * this.transform.parent.lossyScale.x);
		this.transform.localScale = new Vector3 (scaleX, scaleX, scaleX);
			
	}
}
