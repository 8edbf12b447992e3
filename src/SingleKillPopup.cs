/*
 * Shows a kill popup with the victim's name for a set number of seconds. It starts hidden,
 * DisplaySingleKillPopup shows it and plays its intro animation, and Update hides it once
 * popupDuration has passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleKillPopup : MonoBehaviour
{
	[SerializeField]
	float popupDuration;
	[SerializeField]
	Text victimNameText;
	
	float startTime;
	
	Animator animator;

	public bool displayed { get; private set; }
	
	void Awake()
	{
		animator = GetComponent<Animator>();
		gameObject.SetActive(false);

		displayed = false;
	}

	public void DisplaySingleKillPopup(string a_name)
	{
		gameObject.SetActive(true);
		animator.Play("ANM_Killstreak_In");
		startTime = Time.time;

		displayed = true;

		victimNameText.text = a_name;

	}

	void Update()
	{
		// Update runs only while the object is active, so the timeout is checked only while the
		// popup is shown.
		if(displayed && (Time.time > startTime + popupDuration))
		{
			Hide();
		}
	}

	public void Hide()
	{
		displayed = false;
		gameObject.SetActive(false);
	}
}
