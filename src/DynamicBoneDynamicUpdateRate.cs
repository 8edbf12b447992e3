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
			// sqrRadius is set here and read by the update loop.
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
					Vector3 playerPosition = PlayerController.localInstance.controlledPlayer.transform.position;
					for (int i = 0; i < bones.Length; ++i)
					{
						// Lerp's t is the squared distance to the player over the squared radius,
						// so the rate falls from 30 near the player to 2 at the radius and beyond.
						float t = (bones[i].transform.position - playerPosition).sqrMagnitude / sqrRadius;
						bones[i].m_UpdateRate = Mathf.Lerp(maxGameUpdateRate, minGameUpdateRate, t);
					}
				}
			}
		}
	}
}
