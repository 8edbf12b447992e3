/*
 * Holds the pregame countdown widgets behind a static instance; PregameDisplayUI calls
 * RefreshCountdownText every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PregameDisplayInFront : MonoBehaviour
{
	public static PregameDisplayInFront instance;

	[Header("Countdown")]
	public GameObject countdown;
	public Animator countdownAnimator;
	public Text countdownText;
	public Animator timerAnimator;


	void Awake()
	{
		instance = this;
	}

	public void RefreshCountdownText()
	{
		int displayTime = PhotonGameController.instance.GetDisplayTime();
		string newText = displayTime.ToString();

		// Acts only when the number changes and the text is visible, so the animation and sound
		// fire once per value.
		if(countdownText.text != newText && countdownText.gameObject.activeInHierarchy)
		{
			countdownText.text = newText;

			countdownAnimator.SetTrigger("CountdownTick");

			if(displayTime == 1)
			{
				AudioController.Play("UI_Countdown_Go");
			}
			else
			{
				AudioController.Play("UI_Countdown_Ready");
			}
		}
	}
}
