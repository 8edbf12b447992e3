/*
 * Sets up the mode-select screen's FFA and JR entries and routes menu buttons to
 * Menu.instance.PlayGame. Players at or above the configured ABTestDisableLevel get both modes
 * with their locks hidden. Below that level, A/B group A can use only FFA and any other group only
 * JR, and the mode that is not allowed is greyed, locked and relabelled.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeButton : MonoBehaviour
{
	[SerializeField] private Button FFAModeButton;
	[SerializeField] private Button JRModeButton;
	[SerializeField] private Material m_GrayMaterial;

	[SerializeField] private Text[] FFATitleTexts;
	[SerializeField] private Text[] JRTitleTexts;

	[SerializeField] private Image[] FFALockImages;
	[SerializeField] private Image[] JRLockImages;

	[SerializeField] private Image[] FFAGrayImages;
	[SerializeField] private Image[] JRGrayImages;

	private void Start()
	{
		if (PlayerProfile.GetStatInt(PlayerProfileStats.Level) >= DefaultVariables.Instance.GetInt("ABTestDisableLevel"))
		{
			ShowLockImage(JRLockImages, false);
			ShowLockImage(FFALockImages, false);
		}
		else
		{
			UseFFAMode(PlayfabManager.instance.PlayerType == PlayfabManager.PlayerTypeAB.PlayerType_A);
		}
	}

	private void UseFFAMode(bool useffa)
	{
		// The mode that is not allowed gets the grey material and grey title text, and its Button
		// component is disabled.
		ReplaceShader(useffa ? JRGrayImages : FFAGrayImages);
		FFAModeButton.enabled = useffa;
		JRModeButton.enabled = !useffa;
		ShowLockImage(JRLockImages, useffa);
		ShowLockImage(FFALockImages, !useffa);
		GrayText(useffa ? JRTitleTexts : FFATitleTexts);
	}

	private void GrayText(Text[] texts)
	{
		for (int i = 0; i < texts.Length; i++)
		{
			// Weighted luminance with weights 0.3, 0.59 and 0.11; e.g. pure red (1,0,0) becomes
			// grey 0.3, and alpha is kept.
			float grayLevel = 0.3f * texts[i].color.r + 0.59f * texts[i].color.g + 0.11f * texts[i].color.b;
			Color grayColor = new Color();
			grayColor.r = grayLevel;
			grayColor.g = grayLevel;
			grayColor.b = grayLevel;
			grayColor.a = texts[i].color.a;
			texts[i].color = grayColor;
			texts[i].text = "LV.10 UNLOCK";
		}
	}

	private void ShowLockImage(Image[] images, bool active)
	{
		for (int i = 0; i < images.Length; i++)
		{
			images[i].gameObject.SetActive(active);
		}
	}

	private void ReplaceShader(Image[] images)
	{
		for (int i = 0; i < images.Length; i++)
		{
			images[i].material = m_GrayMaterial;
		}
	}

	/// <summary>
	/// Only free-for-all forwards a ranked flag; every other mode passes false for both flags.
	/// </summary>
	public void PlayFreeForAll(bool a_ranked)
	{
		Menu.instance.PlayGame(GameModeManager.GameMode.FREE_FOR_ALL, a_ranked, false);
	}

	public void Play2v2()
	{
		Menu.instance.PlayGame(GameModeManager.GameMode.TEAM_2V2, false, false);
	}

	public void Play5v5()
	{
		Menu.instance.PlayGame(GameModeManager.GameMode.TEAM_5V5, false, false);
	}

	public void PlayOffline()
	{
		Menu.instance.PlayGame(GameModeManager.GameMode.OFFLINE_BOTS, false, false);
	}

	public void PlayBattleRoyale()
	{
		Menu.instance.PlayGame(GameModeManager.GameMode.BATTLE_ROYALE, false, false);
	}
}
