/*
 * Drives a skill effect preview for one equipment item with level tabs. InitData or
 * SelectSkillType sets the current level and chooses between a video button and a collected marker
 * by comparing that level with the item's saved count. changeSkill then loads the matching icon
 * and star effect. SkillTryButton plays a rewarded ad and, on success, sets up a SKILLTRYPLAY
 * session with the item's ability at that level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using dalratra;

public class TryFxContent : MonoBehaviour
{
    [SerializeField] private Animator[] tabButtonAnimators;
    /// <summary>
    /// A 1-based level, while tab indices are 0-based: tab i corresponds to level i+1.
    /// </summary>
    private int currentType;
    public Image skillImage;
    public GameObject BtnVideo;
    public GameObject BtnCollected;
    public Text skillName;
    public GameObject OneStarFx;
    public GameObject TwoStarFx;

    private SelectionMenuEquipment.EquipmentTypes m_ItemType;
    private string ItemId;

    void OnEnable()
    {
        // Highlights the first tab on enable. currentType is not reset here, so it keeps its last
        // value until InitData or SelectSkillType runs.
        for (int i = 0; i < tabButtonAnimators.Length; i++)
        {
            if (i == 0)
            {
                tabButtonAnimators[i].SetTrigger("Pressed");
            }
            else
            {
                tabButtonAnimators[i].SetTrigger("Normal");
            }
        }
    }

    public void InitData(SelectionMenuEquipment.EquipmentTypes t_ItemType, string itemId)
    {
        m_ItemType = t_ItemType;
        ItemId = itemId;
        currentType = 1;
        // A saved count at or above the level means that level counts as collected, so the video
        // button is hidden.
        if (SaveGameBase<SavePlayerObtainEquipeCount>.Instance.GetData(itemId) >= currentType)
        {
            BtnVideo.SetActive(false);
            BtnCollected.SetActive(true);
        }
        else
        {
            BtnVideo.SetActive(true);
            BtnCollected.SetActive(false);
        }

        for (int i = 0; i < tabButtonAnimators.Length; i++)
        {
            if (i == currentType - 1)
            {
                tabButtonAnimators[i].SetTrigger("Pressed");
            }
            else
            {
                tabButtonAnimators[i].SetTrigger("Normal");
            }
        }

        changeSkill(itemId);
    }

    public void SelectSkillType(int skillType)
    {
        for (int i = 0; i < tabButtonAnimators.Length; i++)
        {
            if (skillType == i)
            {
                tabButtonAnimators[i].SetTrigger("Pressed");
            }
            else
            {
                tabButtonAnimators[i].SetTrigger("Normal");
            }
        }

        // Example: tab 1 sets currentType to 2, so a saved count of 1 shows the video button
        // instead of the collected marker.
        currentType = skillType + 1;
        if (SaveGameBase<SavePlayerObtainEquipeCount>.Instance.GetData(ItemId) >= currentType)
        {
            BtnVideo.SetActive(false);
            BtnCollected.SetActive(true);
        }
        else
        {
            BtnVideo.SetActive(true);
            BtnCollected.SetActive(false);
        }

        changeSkill(ItemId);
    }

    public void SkillTryButton()
    {
        Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_button_click", new string[] { "ad_position", "video_effect_attempt" });
        Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.SkillEffectAttempt.All.Click");
        // Spaces are stripped from the item ID so it forms a single segment of the event name.
        Yodo1SdkManager.Instance.SwrveAnalyticsData(string.Format("VideoAdvert.SkillEffectAttempt.{0}.Click", ItemId.Replace(" ", "")));
        Yodo1SdkManager.Instance.SwrveAnalyticsData(string.Format("VideoAdvert.SkillEffectAttempt.AllLevel_{0}.Click", currentType));            // 特技尝试界面点击按钮
        Yodo1SdkManager.Instance.ShowAdVideo((Action<Yodo1AdvertState>)((advertState) =>
        {
            if (advertState == Yodo1AdvertState.SUCCESSFUL)
            {
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "video_effect_attempt", "is_success", "yes" });
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_view", new string[] { "ad_position", "video_effect_attempt", "is_completed", "yes" });
                Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.SkillEffectAttempt.All.Finish");
                Yodo1SdkManager.Instance.SwrveAnalyticsData(string.Format("VideoAdvert.SkillEffectAttempt.{0}.Finish", ItemId.Replace(" ", "")));
                Yodo1SdkManager.Instance.SwrveAnalyticsData(string.Format("VideoAdvert.SkillEffectAttempt.AllLevel_{0}.Finish", currentType));            // 特技尝试视频播放完成
                // A skill value of 0 shows the regular ability button. Any other value hides it
                // and sets both ability slots to that skill, cast to byte.
                int skillValue = (int)SkillEffects.Instance.GetSkillForItemID(ItemId);
                if (skillValue == 0)
                {
                    HUDManager.instance.ShowAbilityButton(true);
                }
                else
                {
                    HUDManager.instance.ShowAbilityButton(false);
                    PlayerController.localInstance.SetAbilities((byte)skillValue, (byte)skillValue);
                }
                PlayerController.localInstance.TryUseSkillEffect((Warrior.Ability.EAbilityType)skillValue, ItemId, currentType);
                // PregameMode is copied from gameMode before the switch to SKILLTRYPLAY. The try
                // session then initializes NPCs, starts the try game, sets the player to level 5
                // at (-5, 0, 0) and equips the tried item.
                GameModeManager.instance.PregameMode = GameModeManager.instance.gameMode;
                GameModeManager.instance.ChangeGameMode(GameModeManager.GameMode.SKILLTRYPLAY);
                NPCSpawner.instance.Init();
                PhotonNetworkManager.instance.SkillTryPlayerGame();
                PlayerController.localInstance.SetLevel(5, true, true);
                PlayerController.localInstance.controlledPlayer.transform.position = new Vector3(-5f, 0, 0f);
                PlayerController.localInstance.ResetEquip(m_ItemType, ItemId);
            }
            else
            {
                // Any outcome other than SUCCESSFUL logs a failed show and opens the video failure
                // popup.
                Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "video_effect_attempt", "is_success", "no" });
                PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo(GUIUtils.GetTermTranslation("NETWORK_TITLE"), null,
                    GUIUtils.GetTermTranslation("VIDEOFAIL"),
                    GUIUtils.GetTermTranslation("YES"), PopupWindowContainer.PopupIDs.SingleOption);
                MenuManager.instance.popupController.PopupOrQueue(popupInfo);
            }
        }));

    }

    private void changeSkill(string itemid)
    {
        // With an ability type, the icon is FX_Icon_<type name>_<level>. With None, the attack
        // icon FX_Icon_Attack_<level> is used only if the item has a non-empty attack value for
        // that level; otherwise the sprite is left as it was.
        Warrior.Ability.EAbilityType skillType = SkillEffects.Instance.GetSkillForItemID(itemid);
        if (skillType != Warrior.Ability.EAbilityType.None)
        {
            skillImage.sprite = ResourceLoader.Load<Sprite>("FX_Icon_" + skillType + "_" + currentType);
        }
        else
        {
            if (!string.IsNullOrEmpty(SkillEffects.Instance.GetDicAttackValue(itemid, currentType)))
            {
                skillImage.sprite = ResourceLoader.Load<Sprite>("FX_Icon_Attack_" + currentType);
            }
        }

        // Level 1 shows the one-star effect; every other level shows the two-star effect.
        if (currentType == 1)
        {
            OneStarFx.SetActive(true);
            TwoStarFx.SetActive(false);
        }
        else
        {
            OneStarFx.SetActive(false);
            TwoStarFx.SetActive(true);
        }
    }
}
