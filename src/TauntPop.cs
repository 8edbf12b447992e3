/*
 * Shows a taunt text at a local position and, if asked, destroys itself after displayTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TauntPop : MonoBehaviour {

	[SerializeField]
	Text bodyText;
	
	public float displayTime;
	
	public void Init(Vector3 pos, string tip, bool delayRemove = false)
	{
		// The text is set through a translation term, not shown as given.
		GUIUtils.SetTerm(bodyText, tip);

		transform.localPosition = pos;

		if (delayRemove)
		{
			StartCoroutine( DelayedRemove() );
		}
	}

	IEnumerator DelayedRemove()
	{
		yield return new WaitForSeconds(displayTime);
		Destroy(gameObject);
	}
}
