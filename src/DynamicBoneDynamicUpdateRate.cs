using System.Collections;
using UnityEngine;

public class DynamicBoneDynamicUpdateRate : MonoBehaviour
{
	[SerializeField]
	private DynamicBone[] bones;

	private  const float menuUpdateRate = 60f;

	private  const float maxGameUpdateRate = 30f;
	private  const float minGameUpdateRate = 2f;
	private  const float maxGameRadius = 12.5f;

	private float sqrRadius;

	public const float UPDATE_DISTANCE_RATE = 0.1f;

	private void OnEnable()
	{
		// Outside live play, or without a controller, bones run at a fixed 60 updates.
		if (!PhotonGameController.instance || PhotonGameController.instance.isInPreGame || PhotonGameController.instance.isGameEnded || PhotonGameController.instance.isReadyForFight)
		{
			for (int i = 0; i < bones.Length; ++i)
			{
				bones[i].m_UpdateRate = menuUpdateRate;
			}
		}
		else
		{
			// sqrRadius is only set here and is not read.
			sqrRadius = maxGameRadius * maxGameRadius;
			StartCoroutine(UpdateUpdateRate());
		}
	}

	private IEnumerator UpdateUpdateRate()
	{
		var wait = new WaitForSeconds(UPDATE_DISTANCE_RATE);
		while (true)
		{
			yield return wait;
			if (PlayerController.localInstance)
			{
				if (PlayerController.localInstance.controlledPlayer)
				{
					for (int i = 0; i < bones.Length; ++i)
					{
						// Lerp's t is the frame's deltaTime and not the distance, so the rate sits
						// close to 30; at 0.016 it is about 29.55.
						bones[i].m_UpdateRate = Mathf.Lerp(maxGameUpdateRate, minGameUpdateRate, Time.deltaTime);
					}
				}
			}
		}
	}
}
