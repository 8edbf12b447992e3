/*
 * Reach-a-point stage that sends the fourth milestone. Show places ring art at pointPosition, with
 * its width scaled by pointRadius. While the player is within pointRadius, Update records the
 * milestone, hides the art and advances; AdvanceStep deactivates the step, which ends further
 * checks.
 */
using UnityEngine;

public class TutorialStep_HiddenBotWithDash : TutorialStep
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
		// Compares squared distance with the squared radius; frames where the player has no
		// character are skipped.
		if (PlayerController.localInstance.controlledPlayer && (PlayerController.localInstance.controlledPlayer.position - pointPosition).sqrMagnitude < sqrRadius)
		{
			TutorialManager.instance.AnalyticsEvent4th();
			pointArt.SetActive(false);
			TutorialManager.instance.AdvanceStep();
		}
	}
}
