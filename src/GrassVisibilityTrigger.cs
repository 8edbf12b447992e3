/*
 * Only holds a Grass reference and has no behaviour of its own.
 */
using UnityEngine;

public class GrassVisibilityTrigger : MonoBehaviour {
	public Grass attachedGrass;
}
