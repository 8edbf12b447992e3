/*
 * Handles the attack button. A press fires an attack and plays the pressed animation, and callers
 * drive the charge display through StartChargingAnim, SetChargeProgress and ResetChargeAnim, which
 * also mirror the charge on the controlled player's stats bar. It is a singleton reached through
 * instance and never enters hold-to-aim. Start picks the icon once from the static
 * attackEffectLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AttackButton : VirtualStickRelay
{

	[Header("Charging Animation")]
	[SerializeField] private Animator anim;
	[SerializeField] private Image chargeFillImage;
	[SerializeField] private Color[] chargeFillColors;
	[SerializeField] private string animTriggerNormal = "Normal"; 
	[SerializeField] private string animTriggerPressed = "Pressed"; 
	[SerializeField] private string animTriggerCharging = "Charging";
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private Image iconImage;

    

    



    /// <summary>
    /// Set in Awake; creating a second AttackButton throws.
    /// </summary>
    public static AttackButton instance;

	/// <summary>
	/// Static, and reset to 0 in Awake, so Start shows the level-0 icon unless the value is changed
	/// between Awake and Start.
	/// </summary>
	public static int attackEffectLevel;

    private Sprite iconSprite; //0:icon_reach
    private Sprite iconSpriteLevel_1;
    private Sprite iconSpriteLevel_2;


    private int chargeIdx;
	internal bool tutorialDisabled;

	bool firstAttack = false;

    void Awake()
    {
        if (instance != null)
        {
            throw new UnityException("Singleton instance already exists");
        }
        else
        {
            instance = this;
        }

		attackEffectLevel = 0; // 强制设置为 0

        iconSprite = ResourceLoader.Load<Sprite>("Ability_Icon_Reach");
        iconSpriteLevel_1 = ResourceLoader.Load<Sprite>("FX_Icon_Attack_1");
        iconSpriteLevel_2 = ResourceLoader.Load<Sprite>("FX_Icon_Attack_2");
    }

    void Start()
    {
        switch (attackEffectLevel)
        {
            case 0:
                iconImage.sprite = iconSprite;
                break;
            case 1:
                iconImage.sprite = iconSpriteLevel_1;
                break;
            case 2:
                iconImage.sprite = iconSpriteLevel_2;
                break;
            default:
                iconImage.sprite = iconSprite;
                break;
        }
    }

	/// <summary>
	/// Always false, so this button never aims, and the check in OnPointerExit reduces to whether
	/// this button was the one touched down.
	/// </summary>
	protected override bool HoldToAimEnabled()
	{
		return false;
	}



	private void AttackTriggered()
	{
		// Pause and tutorialDisabled are checked here as well as in OnPointerDown.
		if (HUDManager.instance.paused || tutorialDisabled)
		{
			return;
		}
		PlayerController.localInstance.Attack(false);
    }



	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		// base.OnPointerDown runs first, so the relay records the touch even when the HUD blocks
		// the attack.
		if (!HUDManager.instance.buttonsEnabled && !canvasGroup.ignoreParentGroups)
        {
            return;
		}
		if (HUDManager.instance.paused || tutorialDisabled)
		{
			return;
		}
		AttackTriggered();
		anim.SetTrigger(animTriggerPressed);

		// firstAttack belongs to the instance, so the tutorial first-attack event is logged at
		// most once per button lifetime.
		if (GameModeManager.instance.inTutorial && !firstAttack)
		{
			firstAttack = true;
			PlayfabManager.instance.LogEvent(StaticStrings.AnalyticEvents.TutorialFirstAttack);
		}
		PlayerController.localInstance.ReleasedAttack();
	}



	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);
		PlayerController.localInstance.ReleasedAttack();
	}


	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
		if (buttonTouchedDown == this && !HoldToAimEnabled())
		{
			PlayerController.localInstance.ReleasedAttack();
		}
	}


	public void StartChargingAnim()
	{
		anim.SetTrigger(animTriggerCharging);
		AudioController.Play("UI_Charge_Start");
	}



	public void SetChargeProgress(int a_chargeIdx, float a_chargeProgress)
	{
		// Colour and sound change only when the charge index changes; index 0 is silent and any
		// other index plays the ready sound.
		if (chargeIdx != a_chargeIdx)
		{
			chargeIdx = a_chargeIdx;
			if (chargeIdx != 0)
			{
				AudioController.Play("UI_Charge_Ready");
			}
			// An index equal to the colour count reuses the previous colour, e.g. with 3 colours
			// index 3 uses chargeFillColors[2].
			if(chargeIdx>=chargeFillColors.Length){
				chargeFillImage.color = chargeFillColors[chargeIdx - 1];
			} else {
				chargeFillImage.color = chargeFillColors[chargeIdx];
			}
		}

		chargeFillImage.fillAmount = a_chargeProgress;

		// Unity null check: the stats bar is updated only while a player is being controlled.
		if (PlayerController.localInstance.controlledPlayer)
		{
			PlayerController.localInstance.controlledPlayer.statsBar.UpdateChargeAmount(a_chargeProgress,chargeIdx);
		}
	}



	public void ResetChargeAnim()
	{
		anim.SetTrigger(animTriggerNormal);
		
		chargeFillImage.fillAmount = 0;
		// -1 matches no real index, so the next SetChargeProgress call, even with index 0,
		// reapplies the fill colour.
		chargeIdx = -1;
		if (PlayerController.localInstance && PlayerController.localInstance.controlledPlayer)
		{
			PlayerController.localInstance.controlledPlayer.statsBar.UpdateChargeAmount(0, 0);
		}
	}
}
