/*
 * Stage where the player kills a bot with a fireball. Show clears the touchTutorialFire flag and
 * destroys every fireball still alive, and a kill advances the tutorial one second later.
 */
using System.Collections;
using UnityEngine;

public class TutorialStep_PlayerUseFireBall : TutorialStep
{
	public override void Show()
	{
		base.Show();
		// Clearing the flag here keeps the value that ended the previous step from carrying over.
		TutorialManager.instance.touchTutorialFire = false;
		for (int i = 0; i < Fireball.instances.Count; i++)
		{
			Fireball.instances[i].destoryFire();
		}
	}

	public override void OnKilledBot()
	{
		StartCoroutine(DelayedAdvanceStep());
	}

	private IEnumerator DelayedAdvanceStep()
	{
		yield return CoroutineManager.oneSecondWait;
		TutorialManager.instance.AdvanceStep();
	}
}
