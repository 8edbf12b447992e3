/*
 * Each frame, shows the time from the network game controller in one of three modes. These are a
 * mm:ss main timer, a pre-game countdown of single numbers, and an end-of-round countdown shown
 * alongside the main timer. When fewer than lastSecondsToFlash seconds remain, the main and
 * end-of-round timers blink every quarter second of real time. OnPregameEnded switches to the
 * countdown, and SetDisplayType or Disable flip the hierarchies.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameTimer : MonoBehaviour
{
	[SerializeField] private GameObject timerHierarchy;
	[SerializeField] private Text timerText; 
	[SerializeField] private float lastSecondsToFlash = 10f; 
	
	[SerializeField] private GameObject countdownHierarchy;
	[SerializeField] private Text countdownText;
	[SerializeField] private Animator countdownAnimator;

	[SerializeField] private GameObject countdownEORHierarchy;
	[SerializeField] private Text countdownEORText;
	[SerializeField] private Animator countdownEORAnimator;

	public static GameTimer instance;

	private TimeSpan timeLeft;
	private float nextFlashTime;
	/// <summary>
	/// Null until chosen; Start falls back to MainTimer only if SetDisplayType has not already run,
	/// and while it is null RefreshText matches no case and shows nothing.
	/// </summary>
	private DisplayTypes? displayType = null; 
	private int highestCountdownValue;

	private bool flashVisible = true; 

	public enum DisplayTypes
	{
		MainTimer, 
		Countdown,
		EORCountdown
	}

	private void Awake()
	{
		instance = this; 
	}

	private void Start()
	{
		highestCountdownValue = DefaultVariables.Instance.GetInt("HighestCountdownNumberToShow");
		if (!displayType.HasValue) SetDisplayType(DisplayTypes.MainTimer);  // if did not decide which display, set to main display by default.
        
        if (GameModeManager.instance.gameMode == GameModeManager.GameMode.TUTORIAL)
        {
            gameObject.SetActive(false);
        }
    }
    

	private void Update()
	{
		if (PhotonGameController.instance == null)
		{
			return;
		}

		// RefreshText runs before the blink toggle below, so the text uses the previous frame's
		// flashVisible.
		int secondsLeft = PhotonGameController.instance.GetDisplayTime();
		if (secondsLeft < 0) secondsLeft = 0; // have the no longer visible countdown show 0 rather than -1, since it looks nicer
		RefreshText(secondsLeft);

		if (secondsLeft == 0)
		{
			flashVisible = true; // because we don't want to show a blank when we reach 0 rather than 1
		}
		else if (secondsLeft < lastSecondsToFlash)
		{
			float curTime = Time.realtimeSinceStartup;
			// Blinks at most every 0.25 s of real time, which Time.timeScale does not affect.
			if (curTime > nextFlashTime)
			{
				nextFlashTime = curTime + 0.25f;
				flashVisible = !flashVisible;
			}
		}
	}



	public void SetDisplayType(DisplayTypes a_displayType)
	{
		displayType = a_displayType;

		// The main timer hierarchy stays on for EORCountdown, so the mm:ss timer and the
		// end-of-round countdown show together.
		timerHierarchy.SetActive(displayType != DisplayTypes.Countdown);
		countdownHierarchy.SetActive(displayType == DisplayTypes.Countdown);
		countdownEORHierarchy.SetActive(displayType == DisplayTypes.EORCountdown);
		
	}

	public void Disable()
	{
		timerHierarchy.SetActive(false);
		countdownHierarchy.SetActive(false);
		countdownEORHierarchy.SetActive(false);
	}


	public void OnPregameEnded()
	{
		flashVisible = true;
		SetDisplayType(DisplayTypes.Countdown);
	}

	public void OnCountdownEnded()
	{
		if (GameModeManager.instance.gameMode == GameModeManager.GameMode.BATTLE_ROYALE)
		{
			gameObject.SetActive(false);
		}
		AudioController.GetAudioItem("UI_Countdown_Ready")._lastChosen = -1;
	}



	private void RefreshText(int _secondsLeft)
	{
		switch (displayType)
		{
			case DisplayTypes.MainTimer:
				if (!flashVisible)
				{
					timerText.text = string.Empty;
					return;
				}

				timeLeft = TimeSpan.FromSeconds(_secondsLeft);
				// Minutes are the truncated total, so times past an hour keep counting up, e.g.
				// 125 s shows 02:05 and 3725 s shows 62:05.
				timerText.text = string.Format("{0:00}:{1:00}", Math.Truncate(timeLeft.TotalMinutes), timeLeft.Seconds);
				break;




			case DisplayTypes.Countdown:
				// Numbers above HighestCountdownNumberToShow are not shown; comparing the text
				// means the tick animation and sound fire once per new second, with the go sound
				// at 1.
				if (_secondsLeft <= highestCountdownValue)
				{
					if (countdownText.text != _secondsLeft.ToString())
					{
						countdownAnimator.SetTrigger("CountdownTick");
						if (_secondsLeft == 1)
						{
							AudioController.Play("UI_Countdown_Go");
						}
						else
						{
							AudioController.Play("UI_Countdown_Ready");
						}
						countdownText.text = _secondsLeft.ToString();
					}
				}
				break;



			case DisplayTypes.EORCountdown:
				if (!flashVisible)
				{
					timerText.text = string.Empty;
				}
				else
				{
					timeLeft = TimeSpan.FromSeconds(_secondsLeft);
					timerText.text = string.Format("{0:00}:{1:00}", Math.Truncate(timeLeft.TotalMinutes), timeLeft.Seconds);
				}

				// Unlike the pre-game countdown there is no upper limit here, so every change of
				// second ticks.
				if (countdownEORText.text != _secondsLeft.ToString())
				{
					countdownEORText.text = _secondsLeft.ToString();
					countdownEORAnimator.SetTrigger("CountdownTick");
					if (_secondsLeft == 1)
					{
						AudioController.Play("UI_Countdown_Go");
					}
					else
					{
						AudioController.Play("UI_Countdown_Ready");
					}
				}
				break;
		}
	}
}
