/*
 * Tints an object with the friendly or hostile colour. It prefers a SpriteRenderer, falls back to
 * any Renderer's material, and logs a warning when neither exists.
 */
using UnityEngine;

public class ColourBasedOnFriendly : MonoBehaviour
{
	[SerializeField]
	private Color friendlyColor = Color.green;
	[SerializeField]
	private Color hostileColor = Color.red;

	public void Refresh(bool a_isFriendly)
	{
		// sprite
		var sprite = GetComponent<SpriteRenderer>();
		if (sprite != null)
		{
			sprite.color = a_isFriendly ? friendlyColor : hostileColor;
			return;
		}

		// mesh
		var mat = GetComponent<Renderer>();
		if (mat == null)
		{
			Debug.LogWarning("'" + transform.GetFullName() + "' - renderer not found to set colour!");
			return;
		}
		mat.material.color = a_isFriendly ? friendlyColor : hostileColor;
	}
}
