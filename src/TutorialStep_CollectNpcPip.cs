/*
 * Stage where the player collects one spawned blob. Show enables the small-blob parent and spawns
 * BlobPrefab at the origin. Update advances once the local player reaches level 2 and moves the
 * tips panel to the top-left.
 */
using UnityEngine;

public class TutorialStep_CollectNpcPip : TutorialStep
{
	[SerializeField]
	private GameObject BlobPrefab;

	private GameObject gameObj;

	private NPC npc;

	public override void Show()
	{
		base.Show();
		SmallBlobPool.instance.smallBlobParent.SetActive(true);
		NPCSpawner.instance.SpawnMapBlob(BlobPrefab, false, new Vector3(0f, 0f, 0f), 1);
	}

	private void Update()
	{
		if (PlayerController.localInstance.level >= 2)
		{
			TutorialManager.instance.AdvanceStep();
			TutorialManager.instance.tips.RectPos(TutorialTips.Edge.TopLeft);
		}
	}
}
