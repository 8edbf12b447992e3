/*
 * While this component is enabled, each listed object is forced inactive; on disable, only the
 * objects that were active at enable time are switched back on.
 */
using UnityEngine;

public class DisableObjectWhenEnabled : MonoBehaviour
{
	[SerializeField]
	private GameObject[] objectsToDisable;

	private bool[] objectsThatWereOn;

	private void OnEnable()
	{
		objectsThatWereOn = new bool[objectsToDisable.Length];
		for (int i = 0; i < objectsToDisable.Length; ++i)
		{
			objectsThatWereOn[i] = objectsToDisable[i].activeSelf;
			objectsToDisable[i].SetActive(false);
		}
	}

	private void OnDisable()
	{
		for (int i = 0; i < objectsToDisable.Length; ++i)
		{
			if (objectsThatWereOn[i])
			{
				objectsToDisable[i].SetActive(true);
			}
		}
	}
}
