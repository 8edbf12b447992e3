/*
 * Runs a per-second countdown shown in the stats bar for team 5v5 games. Update starts the
 * coroutine once each time isstart is set, and RefreshMagicBomb re-arms it with the magic bomb
 * interval so the next Update starts a new run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RefreshMagicBombCountdown : MonoBehaviour
{
	public static RefreshMagicBombCountdown Instance = null;

	[SerializeField] GameObject countdownHierarchy;
	[SerializeField] Text countdownText;

	int secondsLeft;
	bool isstart = true;
	bool firshTimeCountDownFinish = false;

	void Awake()
	{
		secondsLeft = (int)dalratra.Singleton<DefaultVariables>.Instance.GetInt("FlagSpawnTime");
		countdownText.text = secondsLeft.ToString();
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void Update()
	{
		if (isstart && GameModeManager.instance.inTEAM_5V5)
		{
			StartCoroutine(RefreshText());
			isstart = false;
		}
	}

	IEnumerator RefreshText()
	{
		while (secondsLeft > 0)
		{
			countdownText.text = String.Format(GUIUtils.GetTermTranslation("StatsBarMgaicBombCountDown"), secondsLeft.ToString());
			yield return new WaitForSeconds(1);
			// The panel hides after the last second's wait; for example, a run from 3 shows 3, 2
			// and 1, then hides and ends at 0.
			if (secondsLeft == 1)
			{
				countdownHierarchy.SetActive(false);
			}
			secondsLeft--;
		}
		firshTimeCountDownFinish = true;
	}

	public bool isFirshTimeCountDown()
	{
		// Turns false for good after the first run finishes, since the flag is never reset.
		return secondsLeft > 0 && !firshTimeCountDownFinish;
	}

	public void RefreshMagicBomb()
	{
		countdownHierarchy.SetActive(true);
		Instance.secondsLeft = (int)dalratra.Singleton<DefaultVariables>.Instance.GetFloat("MagicBombIntervalDuration");
		Instance.isstart = true;
	}
}
