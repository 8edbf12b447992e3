/*
 * Stage where the player walks into a marked circle. Show places ring art at pointPosition scaled
 * to pointRadius. Once the player is inside, Update sends the fifth milestone, hides the art and
 * advances.
 */
using UnityEngine;

public class TutorialStep_FinishTutorial : TutorialStep
{
	[SerializeField]
	private GameObject pointArtPrefab;

	[SerializeField]
	private Vector3 pointPosition;

	[SerializeField]
	private float pointRadius;

	[SerializeField]
	private float artScaleMultiplier;

	private float sqrRadius;

	private GameObject pointArt;

	public override void Show()
	{
		base.Show();
		// Squared distances are compared so no square root is needed; e.g. a radius of 2 gives 4,
		// so a player 1.5 units away (2.25) is inside.
		sqrRadius = pointRadius * pointRadius;
		pointArt = Object.Instantiate(pointArtPrefab, pointPosition, Quaternion.identity);
		// Only x and z are scaled, so the art's width follows the radius while its height keeps
		// the prefab value.
		pointArt.transform.localScale = new Vector3(artScaleMultiplier * pointRadius, pointArt.transform.localScale.y, artScaleMultiplier * pointRadius);
		TutorialManager.instance.tips.RectPos(TutorialTips.Edge.TopLeft);
	}

	private void Update()
	{
		if (PlayerController.localInstance.controlledPlayer && (PlayerController.localInstance.controlledPlayer.position - pointPosition).sqrMagnitude < sqrRadius)
		{
			TutorialManager.instance.AnalyticsEvent5th();
			pointArt.SetActive(false);
			TutorialManager.instance.AdvanceStep();
		}
	}
}
