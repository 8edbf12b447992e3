/*
 * Shows a kill-streak popup: it activates itself, plays the intro animation, and spawns a name
 * entry under entryParent that removes itself after popupDuration.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class KillStreakPopup : MonoBehaviour
{
	[SerializeField]
	private float popupDuration;
	private Animator animator;
	private bool displayed;
	[SerializeField]
	private GameObject entryPrefab;
	[SerializeField]
	private Transform entryParent;

	private void Awake()
	{
		animator = GetComponent<Animator>();
	}

	public void DisplayKillStreakPopup(string a_name, int a_kills)
	{
		base.gameObject.SetActive(true);
		// Normalized time 0 on layer 0 restarts the clip even if it is already playing.
		animator.Play("ANM_Killstreak_In", 0, 0f);
		YouKilledEntry component = Object.Instantiate(entryPrefab, entryParent).GetComponent<YouKilledEntry>();
		component.name.text = a_name;
		component.RemoveAfterTime(popupDuration);
	}
}
