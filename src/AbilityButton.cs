/*
 * Drives one on-screen ability button that also acts as a virtual aim stick through
 * VirtualStickRelay. Start works out which ability the slot holds. In the tutorial it casts
 * abilityNum straight to an ability type; otherwise it uses the local player's selected abilities.
 * It then looks up that ability's stats and paints the icon and label, and RepeatedInButton can
 * later swap in another ability the same way. Cooldown runs as StartCooldown greying the button
 * and zeroing the fill, UpdateFillAmount advancing it, and SetEnabled turning it back on with an
 * optional burst effect. On release, OnPointerUp filters out pause, a disabled HUD, drops on the
 * cancel button and tutorial angle limits before asking the ability component to perform ability 1
 * or 2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Warrior.Ability;
using Warrior;
using Ability = Warrior.Ability;

/// <summary>
/// Serializable so its three fields can be edited in the Inspector.
/// </summary>
[Serializable]
public class ButtonDisplayData
{
	public Ability.EAbilityType AbilityType;
	public Sprite DisplayImage;
	public String DisplayText;
}


public class AbilityButton : VirtualStickRelay
{
    [Header("Ability Button Specific")]
    public Button button;
    [SerializeField] private Image iconImage;
    [SerializeField] private Text labelText;
    [SerializeField] private Image fillImage;
    [SerializeField] private GameObject onFilledPFX;
    [SerializeField] private CanvasGroup canvasGroup;
    private Color enabledTextColor;
    private Color disabledTextColor;
    private Color enabledImageColor;
    private Color disabledImageColor;

    /// <summary>
    /// Slot number: 1 or 2 picks which selected ability and which Perform call this button uses; in
    /// the tutorial it is cast directly to an ability type.
    /// </summary>
    public int abilityNum = 1;

    private Ability.EAbilityType abilityType;
    private MetaAbilitiesStats.MetaAbilityStats abilityStats;

    /// <summary>
    /// Fetched lazily from the local player controller and cached; once a non-null component is
    /// stored it is not looked up again.
    /// </summary>
    private AbilityComponent abilityComponent
    {
        get
        {
            if (_abilityComponent == null)
            {
                _abilityComponent = PlayerController.localInstance.abilityComponent;
            }
            return _abilityComponent;
        }
    }
    private AbilityComponent _abilityComponent;

    /// <summary>
    /// Shared by all ability buttons: Awake adds each one, OnDestroy removes it, and
    /// CurrentTouchedAbilityType reads the first two entries.
    /// </summary>
    public static List<AbilityButton> instances;





    private void Awake()
    {
        if (instances == null)
        {
            instances = new List<AbilityButton>();
        }
        instances.Add(this);
        // Disabled colours are the configured colours with alpha halved, e.g. a label at alpha 1
        // shows at 0.5 while disabled.
        enabledTextColor = disabledTextColor = labelText.color;
        disabledTextColor.a *= .5f;
        enabledImageColor = disabledImageColor = iconImage.color;
        disabledImageColor.a *= .5f;
        // Starts enabled; a_playPFX defaults to false, so no burst plays here.
        SetEnabled(true);
    }



    private void OnEnable()
    {
        // Hides the fill burst each time the button is enabled, so a burst left active earlier
        // does not linger.
        onFilledPFX.SetActive(false);
    }



    private void Start()
    {

        if (SaveGameManager.showTutorial)
        {
            // Tutorial mode ignores the player's selection and treats abilityNum itself as the
            // ability type.
            abilityType = (Ability.EAbilityType)abilityNum;
        }
        else
        {
            abilityType = abilityNum == 1 ? abilityComponent.m_selectedAbility : abilityComponent.m_selectedAbility2;
            
        }
        abilityStats = MetaAbilitiesStats.sortedStats[abilityType];

        // Analytics for the chosen ability are skipped during skill try-play, and types without a
        // case send nothing.
        if (!GameModeManager.instance.inSkillTryPlay)
        {
            //抢卡技能点击
            switch (abilityStats.type)
            {
                case Ability.EAbilityType.Fireball:
                    Yodo1SdkManager.Instance.SwrveAnalyticsData("Ability.StartGameChoiceAbility.Fireball");
                    break;
                case Ability.EAbilityType.Dash:
                    Yodo1SdkManager.Instance.SwrveAnalyticsData("Ability.StartGameChoiceAbility.Dash");
                    break;
                case Ability.EAbilityType.Hook:
                    Yodo1SdkManager.Instance.SwrveAnalyticsData("Ability.StartGameChoiceAbility.Hook");
                    break;
                case Ability.EAbilityType.Slam:
                    Yodo1SdkManager.Instance.SwrveAnalyticsData("Ability.StartGameChoiceAbility.Slam");
                    break;
                case Ability.EAbilityType.SpinAttack:
                    Yodo1SdkManager.Instance.SwrveAnalyticsData("Ability.StartGameChoiceAbility.SpinAtlack");
                    break;
                case Ability.EAbilityType.JumpAttack:
                    Yodo1SdkManager.Instance.SwrveAnalyticsData("Ability.StartGameChoiceAbility.JumpAtlack");
                    break;
            }
        }

        // These three abilities show the aim stick as soon as the button is touched down.
        if (abilityType == Ability.EAbilityType.JumpAttack
         || abilityType == Ability.EAbilityType.Fireball
         || abilityType == Ability.EAbilityType.Hook)
        {
            stickVisibleWhenTouchDown = true;
        }

        RefreshButtonDisplay();

    }




    private void OnDestroy()
    {
        if (instances.Contains(this))
        {
            instances.Remove(this);
        }
    }


    protected override bool HoldToAimEnabled()
    {
        // Aiming needs the button interactable and the ability aimable, plus either HUD buttons
        // enabled or this group exempted from its parent through ignoreParentGroups, which
        // GameplayButtonsPanel toggles.
        return button.interactable && abilityStats.canBeAimed && (HUDManager.instance.buttonsEnabled || canvasGroup.ignoreParentGroups);
    }


    /// <summary>
    /// Greys the button and empties the fill; UpdateFillAmount then refills it and SetEnabled(true,
    /// true) ends the cooldown with the burst.
    /// </summary>
    public void StartCooldown()
    {
        SetEnabled(false);
        fillImage.fillAmount = 0;
    }

    /// <summary>
    /// Replaces the slot's ability at runtime with the given type and effect level, then reapplies
    /// stick visibility and the display exactly as Start does.
    /// </summary>
    public void RepeatedInButton(int _selectAbility, int _effectLevel)
    {
        abilityType = (Ability.EAbilityType)_selectAbility;
        abilityStats = MetaAbilitiesStats.sortedStats[abilityType];
        abilityStats.effectLevel = _effectLevel;

        if (abilityType == Ability.EAbilityType.JumpAttack
         || abilityType == Ability.EAbilityType.Fireball
         || abilityType == Ability.EAbilityType.Hook)
        {
            stickVisibleWhenTouchDown = true;
        }

        RefreshButtonDisplay();
    }
    

    private void RefreshButtonDisplay()
    {

        // Effect level picks the icon; 0 and any value other than 1 or 2 give the base icon, e.g.
        // level 3 shows iconSprite.
        switch (abilityStats.effectLevel)
        {
            case 0:
                iconImage.sprite = abilityStats.iconSprite;
                break;
            case 1:
                iconImage.sprite = abilityStats.iconSpriteLevel_1;
                break;
            case 2:
                iconImage.sprite = abilityStats.iconSpriteLevel_2;
                break;
            default:
                iconImage.sprite = abilityStats.iconSprite;
                break;
        }

        // The label is the translation of the item id with _DISPLAYNAME appended.
        labelText.text = GUIUtils.GetTermTranslation(abilityStats.playFabItem.itemID + "_DISPLAYNAME");
    }


    public void SetEnabled(bool a_enable, bool a_playPFX = false)
    {
        // Captured before interactable changes, so the burst plays only on a real
        // disabled-to-enabled transition.
        bool prevInteractable = button.interactable;
        button.interactable = a_enable;
        labelText.color = a_enable ? enabledTextColor : disabledTextColor;
        iconImage.color = a_enable ? enabledImageColor : disabledImageColor;
        if (a_enable && a_playPFX && !prevInteractable)
        {
            // Deactivating first restarts the effect object even if it is still active from an
            // earlier fill.
            onFilledPFX.SetActive(false);
            onFilledPFX.SetActive(true);
        }
    }

	public override void OnPointerUp(PointerEventData eventData)
	{
		// Paused or HUD-blocked releases return before base.OnPointerUp, so the base handler never
		// sees them.
		if (HUDManager.instance.paused)
		{
			return;
		}

		if (!HUDManager.instance.buttonsEnabled && !canvasGroup.ignoreParentGroups)
		{
			return;
		}

		// Read before the base handler runs, so it reflects the gesture being ended; it is later
		// passed to the Perform call as the dragging flag.
		bool wasDragging = virtualStickState == VirtualStickRelay.VirtualStickStates.Dragging;
		bool wasReleaseOnCancelButton = false;
		if (eventData != null)
		{
			wasReleaseOnCancelButton = CancelStickAimButton.instance.IsReleaseOnCancelButton(eventData.position);
		}
		
		base.OnPointerUp(eventData);
		// A release over the cancel button still ends the gesture through the base handler, but no
		// ability is performed.
		if (wasReleaseOnCancelButton)
		{
			return;
		}

		if (GameModeManager.instance.inTutorial)
		{
			if (TutorialManager.instance.step is TutorialStep_HiddenBotWithDash)
			{
				// The dash tutorial step accepts only angles from 16 to 90 inclusive.
				if (virtualStick.TutorialAngle < 16 || virtualStick.TutorialAngle > 90)
				{
					return;
				}
			}
			if (TutorialManager.instance.step is TutorialStep_PlayerUseFireBall)
			{
				// The fireball tutorial step rejects any angle strictly between -130 and 130
				// except exactly 0, e.g. 45 returns here while 150 goes through.
				if((virtualStick.TutorialAngle > 0 && virtualStick.TutorialAngle < 130) || (virtualStick.TutorialAngle > -130 && virtualStick.TutorialAngle < 0))
				{
					return;
				}
			}
		}


		// Only the button that got the touch-down fires, and not while another ability is running;
		// abilityNum values other than 1 or 2 do nothing.
		if (buttonTouchedDown == this
            && abilityComponent != null
            && !abilityComponent.bIsPerformingAbility
            )
        {
            switch (abilityNum)
            {
                case 1:
                    abilityComponent.PerformDefaultAbility1(wasDragging);
                    break;
                case 2:
                    abilityComponent.PerformDefaultAbility2(wasDragging);
                    break;
            }
        }
    }

    /// <summary>
    /// Maps the currently touched button to its ability by checking the first two registered
    /// buttons, and returns NONE if neither matches.
    /// </summary>
    public static Ability.EAbilityType CurrentTouchedAbilityType
    {
        get
        {
            if (instances[0] == buttonTouchedDown)
                return instances[0].abilityType;
            if (instances[1] == buttonTouchedDown)
                return instances[1].abilityType;
            return Ability.EAbilityType.NONE;
        }
    }

    public void UpdateFillAmount(float a_cooldownProgress)
    {
        // Progress goes straight into the fill, which Unity's Image clamps to 0..1.
        fillImage.fillAmount = a_cooldownProgress;
    }
}
