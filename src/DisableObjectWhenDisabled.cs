/*
 * Hides every child of parentOfObjectsToDisable when this component is disabled. On re-enable, it
 * reactivates only the children that were active at that time, matched by child index.
 */
using UnityEngine;

public class DisableObjectWhenDisabled : MonoBehaviour
{
	[SerializeField]
	private Transform parentOfObjectsToDisable;

	private bool[] objectsThatWereOn;

	private void OnDisable()
	{
		int count = parentOfObjectsToDisable.childCount;
		objectsThatWereOn = new bool[count];
		for (int i = 0; i < count; ++i)
		{
			var obj = parentOfObjectsToDisable.GetChild(i).gameObject;

			objectsThatWereOn[i] = obj.activeSelf;

			obj.SetActive(false);
		}
	}

	private void OnEnable()
	{
		// The first enable comes before any disable, so nothing has been recorded yet.
		if (objectsThatWereOn == null)
		{
			return;
		}

		// Min guards against children added or removed in between; indices still pair by position.
		int count = Mathf.Min(parentOfObjectsToDisable.childCount, objectsThatWereOn.Length);
		for (int i = 0; i < count; ++i)
		{
			if (objectsThatWereOn[i])
			{
				parentOfObjectsToDisable.GetChild(i).gameObject.SetActive(true);
			}
		}
	}
}
