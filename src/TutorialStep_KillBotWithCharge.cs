/*
 * Stage where the player kills a bot; while it is current,
 * TutorialManager.BotIsChargeDamageableOnly returns true. Show spawns a movement-locked bot at the
 * origin with inspector-chosen looks and sets its name a frame later. On a kill, it sets each
 * bot's XP drop from the player's current XP figures and then advances.
 */
using System.Collections;
using UnityEngine;

public class TutorialStep_KillBotWithCharge : TutorialStep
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
		GameObject gameObject = PhotonWrapper.Instantiate(BotManager.instance.botController.name, Vector3.zero, Quaternion.identity, false);
		gameObject.transform.position = new Vector3(0f, 0f, 0f);
		spawnedBot = gameObject.GetComponent<BotController>();
		spawnedBot.SetMovementLocked(true);
		spawnedBot.forcedColour = botColourIndex;
		spawnedBot.forcedWeapon = botWeaponIndex;
		spawnedBot.forcedHat = botHatIndex;
		spawnedBot.forcedFace = botFaceIndex;
		spawnedBot.forcedTail = botTailIndex;
		StartCoroutine(DelayedSetBotName());
	}

	private IEnumerator DelayedSetBotName()
	{
		yield return null;
		spawnedBot.controlledPlayer.statsBar.playerName.text = botName;
	}

	public override void OnKilledBot()
	{
		for (int i = 0; i < Player.instances.Count; i++)
		{
			if (Player.instances[i].controller.isBot)
			{
				int num;
				// The XP to grant is currentStats.xp minus xp, plus level 3's xp when the player
				// is not at level 3. E.g. with xp 40 and currentStats.xp 100 it is 60 at level 3;
				// at another level, with level-3 xp 150, it is 210.
				if (PlayerController.localInstance.level == 3)
				{
					num = PlayerController.localInstance.currentStats.xp - PlayerController.localInstance.xp;
				}
				else
				{
					num = PlayerController.localInstance.currentStats.xp - PlayerController.localInstance.xp + dalratra.Singleton<PlayerStats>.Instance.GetPlayerStats(3).xp;
				}
				int xp = Player.instances[i].currentStats.xp;
				// The drop is set as a fraction of the bot's own xp; e.g. 60 to grant against a
				// bot xp of 120 gives 0.5.
				Player.instances[i].xpPercentToGiveOnDeathOverride = (float)num / (float)xp;
			}
		}
		TutorialManager.instance.AdvanceStep();
	}
}
