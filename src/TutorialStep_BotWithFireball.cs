/*
 * Stage where a scripted bot throws a fireball at the player. Show spawns the bot and stops the
 * player's movement. A coroutine a frame later places the bot, names it, turns it toward the
 * player and fires after one second. Update advances as soon as TutorialManager.touchTutorialFire
 * becomes true and strips the bot's abilities.
 */
using Warrior;
using Ability = Warrior.Ability;
using System.Collections;
using UnityEngine;

public class TutorialStep_BotWithFireball : TutorialStep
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

	public BotController SpawnedBot
	{
		get
		{
			return spawnedBot;
		}
	}

	public override void Show()
	{
		base.Show();
		// The bot is spawned through the network wrapper with locked movement and the
		// inspector-set looks; its abilities are set a frame later.
		GameObject gameObject = PhotonWrapper.Instantiate(BotManager.instance.botController.name, Vector3.zero, Quaternion.identity, false);
		spawnedBot = gameObject.GetComponent<BotController>();
		spawnedBot.SetMovementLocked(true);
		spawnedBot.forcedColour = botColourIndex;
		spawnedBot.forcedWeapon = botWeaponIndex;
		spawnedBot.forcedHat = botHatIndex;
		spawnedBot.forcedFace = botFaceIndex;
		spawnedBot.forcedTail = botTailIndex;
		PlayerController.localInstance.controlledPlayer.moveDirection = Helpers.Vec3Zero;
		TutorialManager.instance.tips.RectPos(TutorialTips.Edge.BottomLeft);
		StartCoroutine(DelayedSetBotName());
	}

	private IEnumerator DelayedSetBotName()
	{
		yield return null;
		// Set once the bot's Start has given it its own random abilities.
		spawnedBot.SetAbilities(2, 0);
		// Fixed spot on the tutorial map; the LookAt below turns the bot toward the local player
		// before it fires.
		spawnedBot.controlledPlayer.transform.position = new Vector3(-2.83f, 0f, 7.22f);
		spawnedBot.controlledPlayer.statsBar.playerName.text = GUIUtils.GetTermTranslation("NoviceTutrialTips_BotName");
		spawnedBot.controlledPlayer.transform.LookAt(PlayerController.localInstance.controlledPlayer.transform);
		yield return CoroutineManager.oneSecondWait;
		// Attacks are switched on only after the one-second wait.
		spawnedBot.abilityComponent.bCanAttack = true;
		spawnedBot.UseAbilityIfOwned(Ability.EAbilityType.Fireball);
	}

	private void Update()
	{
		// The flag is set outside this class. AdvanceStep deactivates this step, so Update stops
		// running and the advance happens once.
		if (TutorialManager.instance.touchTutorialFire)
		{
			TutorialManager.instance.AdvanceStep();
			// Clearing the abilities keeps the bot from firing again.
			spawnedBot.SetAbilities(0, 0);
		}
	}
}
