/*
 * Forwards each animation event to a receiver object through SendMessage; LinkChildAnimRelays
 * gives every child relay without a receiver, inactive ones included, the given object.
 */
using UnityEngine;

public class AnimationEventRelay : MonoBehaviour {
	public GameObject reciever;

	public void AnimationEvent(string function) {
		reciever.SendMessage(function);
	}

	public static void LinkChildAnimRelays(GameObject receiverGameObj) {
		var childRelays = receiverGameObj.GetComponentsInChildren<AnimationEventRelay>(true);
		for (int i = 0; i < childRelays.Length; i++) {
			if (childRelays[i].reciever == null) {
				childRelays[i].reciever = receiverGameObj;
			}
		}
	}
}
