/*
 * Stage where the player blocks a bot. After each block, and following a short delay, the first
 * bot that controls a player attacks; stunning a bot advances the tutorial.
 */
using System.Collections;
using UnityEngine;

public class TutorialStep_BlockBot : TutorialStep
{
	[SerializeField]
	private float delayBeforeBotAttacks = 0.5f;

	public override void OnBlock()
	{
		StartCoroutine(DelayedForceBotAttack());
	}

	private IEnumerator DelayedForceBotAttack()
	{
		yield return new WaitForSeconds(delayBeforeBotAttacks);
		// Only the first bot in Controller.instances that has a player attacks; if no bot has one,
		// nothing happens.
		for (int i = 0; i < Controller.instances.Count; i++)
		{
			if (Controller.instances[i].isBot && Controller.instances[i].controlledPlayer)
			{
				Controller.instances[i].controlledPlayer.Attack();
				break;
			}
		}
	}

	public override void OnStunnedBot()
	{
		TutorialManager.instance.AdvanceStep();
	}
}
