/*
 * Final tutorial stage. It stores itself in a static field on Awake, and its Show only runs the
 * base setup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialStep_Gameplay : TutorialStep
{
	[SerializeField]
	private float delayBeforeDisablingPopup;

	public static TutorialStep_Gameplay instance;

	private void Awake()
	{
		instance = this;
	}

	public override void Show()
	{
		base.Show();
	}
}
