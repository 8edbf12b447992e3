/// <summary>
/// Advances the tutorial when a collection leaves exactly one NPC in NPC.instances.
/// </summary>
public class TutorialStep_CollectPips : TutorialStep
{
	public override void OnNPCCollected()
	{
		if (NPC.instances.Count == 1)
		{
			TutorialManager.instance.AdvanceStep();
		}
	}
}
