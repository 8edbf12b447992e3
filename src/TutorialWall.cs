/*
 * Drops walls by showing an effect and triggering a "Drop" animation; WallDropComplete later turns
 * off their colliders.
 */
using UnityEngine;

public class TutorialWall : MonoBehaviour
{
	public static TutorialWall instance;

	[SerializeField]
	private GameObject pfx;

	[SerializeField]
	private Animator animator;

	[SerializeField]
	private Collider[] colliders;

	private void Awake()
	{
		// The last instance to run Awake overwrites this static reference.
		instance = this;
	}

	public void DropWalls()
	{
		this.pfx.SetActive(true);
		this.animator.SetTrigger("Drop");
	}

	private void WallDropComplete()
	{
		for (int i = 0; i < this.colliders.Length; i++)
		{
			this.colliders[i].enabled = false;
		}
	}
}
