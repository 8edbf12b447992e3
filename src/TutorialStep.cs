/*
 * Base class for one tutorial stage. Show activates the step and sets up HUD controls, tip text
 * and scene state according to the inspector-set hudElementToEnable; Hide deactivates it.
 * Subclasses override the empty event hooks, which TutorialManager passes on from gameplay, to
 * decide when to call AdvanceStep.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class TutorialStep : MonoBehaviour
{
	/// <summary>
	/// Selects which setup Show applies; each value stands for a whole per-stage configuration, not
	/// a single HUD element.
	/// </summary>
	public enum HUDElementsToEnable
	{
		NoChange,
		None,
		CollectPip,
		AttackButton,
		KillEnemy,
		BotWithFireball,
		HiddenBotWithDash,
		PlayerUseFireBall,
		FinishTutorial,
		Gameplay
	}

	[SerializeField]
	private HUDElementsToEnable hudElementToEnable;

	/// <summary>
	/// Analytics event that TutorialManager.AdvanceStep logs when this step is left.
	/// </summary>
	public string onCompleteAnalyticsEventName;

	public HUDElementsToEnable hudElement
	{
		get
		{
			return hudElementToEnable;
		}
	}

	public virtual void Show()
	{
		base.gameObject.SetActive(true);
		switch (hudElementToEnable)
		{
		case HUDElementsToEnable.NoChange:
			TutorialManager.instance.tips.gameObject.SetActive(true);
			// Tip text comes from localized terms; literal "\n" sequences in them are turned into
			// real line breaks.
			TutorialManager.instance.tips.des.text = GUIUtils.GetTermTranslation("NoviceTutrialTips_Move").Replace("\\n", "\n");
			HUDManager.instance.playerControlsHierarchy.SetActive(true);
			break;
		case HUDElementsToEnable.None:
			// Hides every action button but keeps the movement controls.
			HUDManager.instance.ability1ButtonHierarchy.SetActive(false);
			HUDManager.instance.ability2ButtonHierarchy.SetActive(false);
			HUDManager.instance.pickupButtonHierarchy.SetActive(false);
			HUDManager.instance.attackButtonHierarchy.SetActive(false);
			HUDManager.instance.playerControlsHierarchy.SetActive(true);
			Debug.Log("None");
			break;
		case HUDElementsToEnable.CollectPip:
			TutorialManager.instance.tips.des.text = GUIUtils.GetTermTranslation("NoviceTutrialTips_Collecte").Replace("\\n", "\n");
			HUDManager.instance.playerControlsHierarchy.SetActive(true);
			break;
		case HUDElementsToEnable.KillEnemy:
			TutorialManager.instance.tips.des.text = GUIUtils.GetTermTranslation("NoviceTutrialTips_KillEnemy").Replace("\\n", "\n");
			HUDManager.instance.playerControlsHierarchy.SetActive(true);
			break;
		case HUDElementsToEnable.AttackButton:
			// Releasing the virtual stick first clears any input still held before the stick is
			// hidden.
			VirtualStick.controlInstance.FingerReleased();
			HUDManager.instance.attackButtonHierarchy.SetActive(true);
			HUDManager.instance.playerControlsHierarchy.SetActive(false);
			TutorialManager.instance.tips.des.text = GUIUtils.GetTermTranslation("NoviceTutrialTips_Attack").Replace("\\n", "\n");
			break;
		case HUDElementsToEnable.BotWithFireball:
			HUDManager.instance.playerControlsHierarchy.SetActive(false);
			VirtualStick.controlInstance.FingerReleased();
			HUDManager.instance.attackButtonHierarchy.SetActive(false);
			break;
		case HUDElementsToEnable.HiddenBotWithDash:
			TutorialManager.instance.tips.des.text = GUIUtils.GetTermTranslation("NoviceTutrialTips_HiddenFire").Replace("\\n", "\n");
			HUDManager.instance.ability1ButtonHierarchy.SetActive(true);
			HUDManager.instance.playerControlsHierarchy.SetActive(false);
			VirtualStick.controlInstance.FingerReleased();
			// Turns off the attack component even though the attack button object is not hidden
			// here.
			AttackButton.instance.enabled = false;
			break;
		case HUDElementsToEnable.PlayerUseFireBall:
			TutorialManager.instance.tips.des.text = GUIUtils.GetTermTranslation("NoviceTutrialTips_PlayerUseFireBall").Replace("\\n", "\n");
			HUDManager.instance.ability1ButtonHierarchy.SetActive(false);
			HUDManager.instance.ability2ButtonHierarchy.SetActive(true);
			// Ability 1 is hidden and its AbilityButton component disabled, leaving only ability
			// 2; FinishTutorial turns both components back on.
			HUDManager.instance.ability1ButtonHierarchy.GetComponent<AbilityButton>().enabled = false;
			HUDManager.instance.playerControlsHierarchy.SetActive(false);
			VirtualStick.controlInstance.FingerReleased();
			AttackButton.instance.enabled = false;
			break;
		case HUDElementsToEnable.FinishTutorial:
			HUDManager.instance.ability1ButtonHierarchy.SetActive(true);
			HUDManager.instance.ability2ButtonHierarchy.SetActive(true);
			HUDManager.instance.playerControlsHierarchy.SetActive(true);
			HUDManager.instance.attackButtonHierarchy.SetActive(true);
			HUDManager.instance.ability1ButtonHierarchy.GetComponent<Button>().enabled = true;
			HUDManager.instance.ability1ButtonHierarchy.GetComponent<AbilityButton>().enabled = true;
			AttackButton.instance.enabled = true;
			TutorialManager.instance.tips.des.text = GUIUtils.GetTermTranslation("NoviceTutrialTips_Finish").Replace("\\n", "\n");
			break;
		case HUDElementsToEnable.Gameplay:
			// Final stage: marks the tutorial done, shows a loading panel and loads a free-for-all
			// match after 1.2 seconds, running the load on the shared coroutine manager rather
			// than on this step.
			SaveGameManager.showTutorial = false;
			LoadingPanel.Show(Color.white, 200f);
			CoroutineManager.instance.StartCoroutine(GameModeManager.instance.AsyncLoadScene(1.2f, null, GameModeManager.GameMode.FREE_FOR_ALL));
			SaveGameManager.TutorialFinish = true;
			break;
		default:
			// Any value without a case throws, so a new enum member needs a case here.
			throw new UnityException("Unhandled HUD Element To Enable " + hudElementToEnable);
		}
	}

	public virtual void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public virtual void OnNPCCollected()
	{
	}

	public virtual void OnSkillSelected()
	{
	}

	public virtual void OnKilledBot()
	{
	}

	public virtual void OnStunnedBot()
	{
	}

	public virtual void OnBlock()
	{
	}
}
