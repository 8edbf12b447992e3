/*
 * On Awake, instantiates each listed prefab by name through PhotonWrapper at the origin.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerCreator : MonoBehaviour {
	public List<GameObject> managers;

	private void Awake() {
		for(int i = 0; i < managers.Count; i++) {
			PhotonWrapper.Instantiate(managers[i].name, Vector3.zero, Quaternion.identity, false);
		}
	}
}
