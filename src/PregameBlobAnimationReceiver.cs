/*
 * Forwards a landing call to the pregame display with this podium's index.
 */
using UnityEngine;

public class PregameBlobAnimationReceiver : MonoBehaviour
{
	public int podiumIndex;


	public void PlayLandPFX()
	{
		PregameDisplayUI.instance.PlayLandPFX(podiumIndex);
	}
}
