/*
 * Destroys its GameObject once the assigned particle system stops playing, except while the
 * tutorial's touchTutorialFire flag is set.
 */
using UnityEngine;

public class DestroyAfterPFX : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem m_particleSystem;

	private void Update()
	{
		if (TutorialManager.instance.touchTutorialFire)
		{
			return;
		}

		if (!m_particleSystem.isPlaying)
		{
			Destroy(gameObject);
		}
	}
}
