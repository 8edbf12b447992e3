/*
 * Reach-a-point stage shared by several stages. Show places ring art at pointPosition, scaled to
 * pointRadius. Once the player is inside the circle, Update sends a milestone chosen by the
 * GameObject's name, hides the art and advances.
 */
using UnityEngine;

public class TutorialStep_MoveToPoint : TutorialStep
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
		sqrRadius = pointRadius * pointRadius;
		pointArt = Object.Instantiate(pointArtPrefab, pointPosition, Quaternion.identity);
		pointArt.transform.localScale = new Vector3(artScaleMultiplier * pointRadius, pointArt.transform.localScale.y, artScaleMultiplier * pointRadius);
	}

	private void Update()
	{
		if (PlayerController.localInstance.controlledPlayer && (PlayerController.localInstance.controlledPlayer.position - pointPosition).sqrMagnitude < sqrRadius)
		{
			AnalyticsEvent();
			pointArt.SetActive(false);
			TutorialManager.instance.AdvanceStep();
		}
	}

	private void AnalyticsEvent()
	{
		// The milestone depends on the scene object's name, so renaming a step object changes or
		// drops its analytics. E.g. "MoveToPoint2" sends the second milestone, and any unlisted
		// name sends nothing.
		switch (base.gameObject.name)
		{
		case "MoveToPoint":
			TutorialManager.instance.AnalyticsEvent1st();
			break;
		case "MoveToPoint2":
			TutorialManager.instance.AnalyticsEvent2nd();
			break;
		case "KillEnemy":
			TutorialManager.instance.AnalyticsEvent3rd();
			break;
		}
	}
}
