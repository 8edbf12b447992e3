/*
 * Stage where the player kills a bot with attacks. Show spawns a movement-locked bot with
 * inspector-chosen looks and stops the player's movement. A frame later a coroutine moves the bot
 * to a fixed spot and sets its localized name, and a kill advances the tutorial one second later.
 */
using System.Collections;
using UnityEngine;

public class TutorialStep_KillBotWithAttack : TutorialStep
{
	[SerializeField]
	private string botName;

	[SerializeField]
	private int botColourIndex;

	[SerializeField]
	private int botWeaponIndex;

	[SerializeField]
	private int botHatIndex;

	[SerializeField]
	private int botFaceIndex;

	[SerializeField]
	private int botTailIndex;

	private BotController spawnedBot;

	public override void Show()
	{
		base.Show();
		GameObject gameObject = PhotonWrapper.Instantiate(BotManager.instance.botController.name, new Vector3(-8f, 0f, -3f), Quaternion.identity, false);
		spawnedBot = gameObject.GetComponent<BotController>();
		spawnedBot.SetMovementLocked(true);
		spawnedBot.forcedColour = botColourIndex;
		spawnedBot.forcedWeapon = botWeaponIndex;
		spawnedBot.forcedHat = botHatIndex;
		spawnedBot.forcedFace = botFaceIndex;
		spawnedBot.forcedTail = botTailIndex;
		spawnedBot.SetAbilities(0, 0);
		PlayerController.localInstance.controlledPlayer.moveDirection = Helpers.Vec3Zero;
		StartCoroutine(DelayedSetBotName());
	}

	private IEnumerator DelayedSetBotName()
	{
		// Waits one frame, until after the bot's Start has run, before using its controlled
		// player. The player is then placed at (-10,0,1.5), not at the spawn point (-8,0,-3).
		yield return null;
		spawnedBot.controlledPlayer.transform.position = new Vector3(-10f, 0f, 1.5f);
		spawnedBot.controlledPlayer.statsBar.playerName.text = GUIUtils.GetTermTranslation("NoviceTutrialTips_BotName");
	}

	public override void OnKilledBot()
	{
		// The advance comes one second after the kill; every kill event starts its own delayed
		// advance.
		StartCoroutine(DelayedAdvanceStep());
	}

	private IEnumerator DelayedAdvanceStep()
	{
		yield return CoroutineManager.oneSecondWait;
		TutorialManager.instance.AdvanceStep();
	}
}
