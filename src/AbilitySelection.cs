/*
 * Drives the ability picker popup: enabling it shows how far all abilities have been upgraded and
 * refreshes the list, and choosing an entry fills the info panel and stores its index in
 * selectedIndex. Equip, the rewarded-video trial and its callback all read that stored index, so
 * EnableInfoHierarchy has to run before any of them. List indices map to EAbilityType values
 * offset by one, so list index 0 is enum value 1. Trials send click analytics, show a video ad,
 * and on success start the game with the ability on trial; on failure they show a popup.
 */
using Warrior;
using UnityEngine;
using UnityEngine.UI;
using dalratra;
using System;
using Warrior.Ability;

public class AbilitySelection : PopupItemSelection
{
    [SerializeField]
    Text upgradedPercent;

    [Header("Info Panel")]
    public GameObject abilityInfoHierarchy;
    [SerializeField]
    Text abilityNameText;
    [SerializeField]
    Text abilityDescriptionText;
    [SerializeField]
    Image abilityPreviewImage;
    [SerializeField]
    GameObject equipButton;
    [SerializeField]
    GameObject unlockButton;
    [SerializeField]
    GameObject trialButton;
    [SerializeField]
    Text requiredLevelText;

    /// <summary>
    /// List index of the entry last shown in the info panel; it is set only by EnableInfoHierarchy.
    /// </summary>
    int selectedIndex;
    public static AbilitySelection instance;
    /// <summary>
    /// Whichever instance ran Awake last becomes the static instance.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        Yodo1SdkManager.Instance.SwrveAnalyticsData("Ability.ClickChangeButton");
        abilityInfoHierarchy.SetActive(false);

        int totalLevels = 0;
        foreach (var item in MetaAbilitiesStats.sortedStats)
        {
            totalLevels += item.Value.level;
        }
        var maxSkillsNum = Enum.GetValues(typeof(EAbilityType)).Length;
        // The maximum is every EAbilityType value times five levels. For example, with 5 values
        // and summed levels of 10 the result is 10 / 25 * 100 = 40. The "##" format rounds to a
        // whole number and prints nothing for values below 0.5.
        upgradedPercent.text = (((float)totalLevels / (maxSkillsNum * 5)) * 100).ToString("##");
        // Stands in for the empty string that "##" produces when the percentage rounds to zero.
        if (upgradedPercent.text == "")
        {
            upgradedPercent.text = "0";
        }
        RefreshList(MetaAbilitiesStats.sortedStats.Count, MenuManager.instance.upgradesScreen.abilitiesTabNotiIcon);

        // The star effect stays off while this popup is enabled; OnDisable turns it back on.
        MenuManager.instance.abilityMenu.SetStarPFXEnabled(false);

    }

    void OnDisable()
    {
        MenuManager.instance.abilityMenu.SetStarPFXEnabled(true);
    }

    public void EnableInfoHierarchy(int a_index)
    {
        abilityInfoHierarchy.SetActive(true);

        // Adding one skips enum value 0, so list index 2 reads EAbilityType value 3.
        var abilityType = (EAbilityType)(a_index + 1);
        var stats = MetaAbilitiesStats.sortedStats[abilityType];
        var item = stats.playFabItem;
        var upgradeThisItem = MetaAbilitiesStats.GetPlayfabCatalogItem(abilityType, stats.level + 1);
        var thisItem = MetaAbilitiesStats.GetPlayfabCatalogItem(abilityType, stats.level);

        // Only catalog IDs containing "ABILITY_" get a translated name. For a display name "Hook"
        // the key is "ABILITY_HOOK_DISPLAYNAME"; other IDs show the raw display name.
        abilityNameText.text = item.itemID.Contains("ABILITY_") ? GUIUtils.GetTermTranslation("ABILITY_" + item.displayName.ToUpper() + "_DISPLAYNAME") : item.displayName;
        abilityPreviewImage.sprite = stats.previewSprite;
        abilityDescriptionText.text = GUIUtils.GetTermTranslation("ABILITY_" + item.displayName.ToUpper() + "_DES");
        Debug.Log("aaaaaaaa  "+ abilityDescriptionText);

        // The ability is locked while the player's level is strictly below its unlock level. A
        // missing level stat counts as 0.
        var locked = PlayerProfile.GetStatInt(PlayerProfileStats.Level, 0) < MetaAbilitiesStats.sortedStats[(EAbilityType)(a_index + 1)].unlockLevel;
        // Equip is offered only when the ability is unlocked; unlock and trial only when it is
        // locked.
        equipButton.SetActive(!locked);
        unlockButton.SetActive(locked);
        trialButton.SetActive(locked);
        requiredLevelText.text = MetaAbilitiesStats.sortedStats[(EAbilityType)(a_index + 1)].unlockLevel.ToString();

        selectedIndex = a_index;
    }

    public void EquipAbility()
    {
        // Passes the selection on to the ability menu with false as its second argument, then
        // closes this popup.
        MenuManager.instance.abilityMenu.ItemSelected(selectedIndex, false);

        PanelManager.Instance.DisableScreen(PanelID.AbilitySelect);

        AudioController.Play("UI_SelectAbility");
    }
    public void UnlockAbility()
    {
    }

    /// <summary>
    /// Unlocks the selected ability's stats entry, then reuses EquipAbility so the ability is
    /// equipped and the popup closes.
    /// </summary>
    void UnlockAbilityComplete()
    {
        MetaAbilitiesStats.sortedStats[(EAbilityType)(selectedIndex + 1)].Unlock();
        EquipAbility();
    }

    public void DisableInfoHierarchy()
    {
        abilityInfoHierarchy.SetActive(false);
    }

    public void TrialAbiliy()
    {
        // Same list-to-enum offset as EnableInfoHierarchy.
        EAbilityType theAbility = (EAbilityType)(selectedIndex + 1);
        // The shared click event is sent for every trial. Only the four listed abilities add their
        // own per-ability events.
        Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.TryUseSkill.All.Click");
        switch (theAbility)
        {
            case EAbilityType.Hook:
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_button_click", "ad_position", "video_skill_hook_attempt");
                Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.TryUseSkill.Hook.Click");
                break;
            case EAbilityType.Slam:
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_button_click", "ad_position", "video_skill_slam_attempt");
                Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.TryUseSkill.Slam.Click");
                break;
            case EAbilityType.SpinAttack:
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_button_click", "ad_position", "video_skill_spin_attempt");
                Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.TryUseSkill.SpinAtlack.Click");
                break;
            case EAbilityType.JumpAttack:
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_button_click", "ad_position", "video_skill_jump_attempt");
                Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.TryUseSkill.JumpAtlack.Click");
                break;
            default:
                break;
        }
        // The ad runs asynchronously, and VideoCallback gets the outcome.
        Yodo1SdkManager.Instance.ShowAdVideo(VideoCallback);
    }

    void VideoCallback(Yodo1AdvertState state)
    {
        // selectedIndex is read again when the callback fires, so the trial uses whatever entry is
        // selected at that moment.
        EAbilityType theAbility = (EAbilityType)(selectedIndex + 1);
        // Only SUCCESSFUL grants the trial. Every other state takes the failure path.
        if (state == Yodo1AdvertState.SUCCESSFUL)
        {
            Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.TryUseSkill.All.Finish");
            switch (theAbility)
            {
                case EAbilityType.Hook:
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", "ad_position", "video_skill_hook_attempt", "is_success", "yes");
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_view", "ad_position", "video_skill_hook_attempt", "is_completed", "yes");
                    Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.TryUseSkill.Hook.Finish");
                    break;
                case EAbilityType.Slam:
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", "ad_position", "video_skill_slam_attempt", "is_success", "yes");
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_view", "ad_position", "video_skill_slam_attempt", "is_completed", "yes");
                    Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.TryUseSkill.Slam.Finish");
                    break;
                case EAbilityType.SpinAttack:
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", "ad_position", "video_skill_spin_attempt", "is_success", "yes");
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_view", "ad_position", "video_skill_spin_attempt", "is_completed", "yes");
                    Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.TryUseSkill.SpinAtlack.Finish");
                    break;
                case EAbilityType.JumpAttack:
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", "ad_position", "video_skill_jump_attempt", "is_success", "yes");
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_view", "ad_position", "video_skill_jump_attempt", "is_completed", "yes");
                    Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.TryUseSkill.JumpAtlack.Finish");
                    break;
                default:
                    break;
            }
            // The ability menu applies the trial before the game starts.
            MenuManager.instance.abilityMenu.TrialAbility(selectedIndex);
            PlayButtonCtrl.Instance.PlayGame();
        }
        else
        {
            switch (theAbility)
            {
                case EAbilityType.Hook:
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", "ad_position", "video_skill_hook_attempt", "is_success", "no");
                    break;
                case EAbilityType.Slam:
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", "ad_position", "video_skill_slam_attempt", "is_success", "no");
                    break;
                case EAbilityType.SpinAttack:
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", "ad_position", "video_skill_spin_attempt", "is_success", "no");
                    break;
                case EAbilityType.JumpAttack:
                    Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", "ad_position", "video_skill_jump_attempt", "is_success", "no");
                    break;
            }
            // A single-option popup with translated title, message and button text, queued if
            // another popup is already showing.
            PopupMessageBase.PopupInfo info = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("NETWORK_TITLE"), 
                null, GUIUtils.GetTermTranslation("VIDEOFAIL"), GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOption);
            MenuManager.instance.popupController.PopupOrQueue(info);
        }
    }
}
