/*
 * Shows the activity entry chosen by StageActivityTaskData: its title, remaining time, description
 * and capped progress. A claim button is active only while the state is COMPLETE, and a preview
 * character wears the reward. Init runs on every enable and after a successful claim, so the panel
 * re-reads the static manager state each time. GetReward claims through
 * ActivityTaskManager.Instance, whose GiveReward calls back into ShowRewardMode to swap the
 * preview for the reward panel. CloseRewardPanel swaps them back.
 */
using Common;
using System;
using UnityEngine;
using UnityEngine.UI;
public class ActivityTaskUI : MonoBehaviour
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text endTimeText;
    [SerializeField]
    private Text desText;
    [SerializeField]
    private Text onprogressText;

    [SerializeField]
    private Text btnText;
    [SerializeField]
    private GameObject reciveBtn;
    [SerializeField]
    private GameObject disableBtn;

    [SerializeField]
    private GameObject playerPerfab;

    [SerializeField]
    private Transform parent;
    [SerializeField]
    private ChestObtainedScreen showRewardPanel;
    /// <summary>
    /// Overwritten by each instance's Awake, so the latest panel to wake is the one GiveReward
    /// reaches.
    /// </summary>
    public static ActivityTaskUI Instance;
    /// <summary>
    /// Weapon and colour use -1 to mean no override. LoadMode resets all five slots before each
    /// spawn.
    /// </summary>
    private int weapon = -1;
    private int hat;
    private int face;
    private int tail;
    private int colour = -1;
    private PackItemStats.PackStat packStat;
    private ActivityTaskManager.ActivityTaskData activityTaskData;
    private UnityEngine.GameObject spawnedObject;

    private void Awake()
    {
        Instance = this;
    }

    public void OnEnable()
    {
        Init();
    }

    private void Init()
    {

        // Re-picked on every Init, so after LonelyDog_1 is claimed a refresh can move the panel on
        // to LonelyDog_2.
        activityTaskData = ActivityTaskManager.StageActivityTaskData();
        GUIUtils.SetTerm(this.titleText, activityTaskData.activityTaskDesciption.title);
        endTimeText.text = TimeSpan();

        // The LonelyDog_2 description term contains a format placeholder filled with
        // Yodo1OnlineManager.LonelyDogBombTrigger; other types show the translated term as is.
        if (activityTaskData.activityTaskDesciption.type == ActivityTaskManager.AcitivityType.LonelyDog_2)
        {
            desText.text = string.Format(GUIUtils.GetTermTranslation(activityTaskData.activityTaskDesciption.des), Yodo1OnlineManager.LonelyDogBombTrigger);
        }
        else
        {
            GUIUtils.SetTerm(this.desText, activityTaskData.activityTaskDesciption.des);
        }

        onprogressText.text = TaskProgress();

        AchievementManager.AchievementState state = ActivityTaskManager.GetAchievementState(activityTaskData.activityTaskDesciption.type, AchievementManager.AchievementState.NOT_COMPLETE);
        // Exactly one of the two buttons is active at a time.
        reciveBtn.SetActive(state == AchievementManager.AchievementState.COMPLETE);
        disableBtn.SetActive(state != AchievementManager.AchievementState.COMPLETE);

        // COMPLETE leaves btnText unchanged.
        switch (state)
        {
            case AchievementManager.AchievementState.NOT_COMPLETE:
                GUIUtils.SetTerm(btnText, "Incompleted");
                break;
            case AchievementManager.AchievementState.COMPLETE:
                break;
            case AchievementManager.AchievementState.CLAIMED:
                GUIUtils.SetTerm(btnText, "DAILYBLOCKBTN_RECEIVEED");
                break;
            default:
                break;
        }

        //展示模型
        LoadMode();
    }

    /// <summary>
    /// Measures from Global.LoginTime, so the countdown does not shrink during a session. Example:
    /// 2 days 5 hours left formats as 2 and 5. When fewer than 24 hours are left, including an end
    /// within the past day, the hour is clamped to at least 1, so it reads 0 days 1 hour.
    /// </summary>
    string TimeSpan()
    {
        DateTime dt = activityTaskData.EndTime;
        DateTime now = Global.LoginTime;
        TimeSpan ts = dt.Subtract(now);
        int day = ts.Days;
        int hour = ts.Hours;
        if (day == 0)
        {
            hour = UnityEngine.Mathf.Clamp(hour, 1, 24);
        }
        return string.Format(GUIUtils.GetTermTranslation("EndTime"), day, hour);
    }

    /// <summary>
    /// Progress is capped at the requirement, so 5 of 3 shows as 3 and 3. The translated
    /// onprogressTask term receives progress as {0} and the maximum as {1}.
    /// </summary>
    string TaskProgress()
    {
        string content = activityTaskData.activityTaskDesciption.onprogressTask;

        int progress = ActivityTaskManager.GetAchievementProgress(activityTaskData.activityTaskDesciption.type);
        int max = activityTaskData.activityTaskDesciption.requirementValue;

        progress = progress < max ? progress : max ;

        return string.Format(GUIUtils.GetTermTranslation(content), progress , max);
    }

    /// <summary>
    /// On success the panel is rebuilt and the entry button's notification is hidden; on failure
    /// the message is only logged.
    /// </summary>
    public void GetReward()
    {
        ActivityTaskManager.Instance.ClaimAchievement(activityTaskData.activityTaskDesciption.type, delegate (bool success, string message)
        {
            if (success) {
                Init();
                ActivityTaskButton.Instance.HideNotifi();
            }
            else {
                Debug.LogError("ClaimAchievement fail:" + message);
            }
        });
    }

    /// <summary>
    /// Destroys the previous preview first so repeated Init calls don't stack models. LonelyDog_2
    /// defaults to face 35 and tail 30, other types to 0. The item id prefix decides what changes:
    /// COLOR sets colour, WEAPON sets weapon, and Pack_ reads each slot its pack stat names,
    /// leaving the other slots at their defaults.
    /// </summary>
    void LoadMode()
    {
        if (spawnedObject)
        {
            UnityEngine.Object.Destroy(spawnedObject);
        }
        weapon = -1;
        hat = 0;
        face = ((activityTaskData.activityTaskDesciption.type == ActivityTaskManager.AcitivityType.LonelyDog_2) ? 35 : 0);
        tail = ((activityTaskData.activityTaskDesciption.type == ActivityTaskManager.AcitivityType.LonelyDog_2) ? 30 : 0);
        colour = -1;
        spawnedObject = UnityEngine.Object.Instantiate<GameObject>(playerPerfab, this.parent);
        ArtContainer artContainer = spawnedObject.GetComponent<ArtContainer>();

        ShopItemInfo shopItemInfo = dalratra.Singleton<ShopItems>.Instance.GetShopItemInfo(activityTaskData.activityTaskDesciption.reward.rewardValue);

        if (shopItemInfo == null)
        {
            Debug.LogError("Invalid item !");
        }
        else
        {
            if (shopItemInfo.itemID.StartsWith("COLOR"))
            {
                colour = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.COLOR, shopItemInfo.itemID);
            }
            else
            {
                if (shopItemInfo.itemID.StartsWith("WEAPON"))
                {
                    weapon = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.WEAPON, shopItemInfo.itemID);
                }
                else
                {
                    if (shopItemInfo.itemID.StartsWith("Pack_"))
                    {
                        // Pack stats are looked up with the reward id itself, the same key used
                        // for shopItemInfo.
                        this.packStat = dalratra.Singleton<PackItemStats>.Instance.GetStatByID(activityTaskData.activityTaskDesciption.reward.rewardValue);
                        if (!string.IsNullOrEmpty(this.packStat.color))
                        {
                            colour = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.COLOR, this.packStat.color);
                        }
                        if (!string.IsNullOrEmpty(this.packStat.weapon))
                        {
                            weapon = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.WEAPON, this.packStat.weapon);
                        }
                        if (!string.IsNullOrEmpty(this.packStat.hat))
                        {
                            hat = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.HAT, this.packStat.hat);
                        }
                        if (!string.IsNullOrEmpty(this.packStat.face))
                        {
                            face = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.FACE, this.packStat.face);
                        }
                        if (!string.IsNullOrEmpty(this.packStat.tail))
                        {
                            tail = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.TAIL, this.packStat.tail);
                        }
                    }
                }
            }
        }

        // Only indices above 0 are applied, so colour 0 and weapon 0 are treated like -1.
        if (this.colour > 0)
        {
            UnlockableColour unlockableColour = Global.settings.colours[this.colour];
            artContainer.SwapMaterial(unlockableColour.innerMaterial, unlockableColour.outerMaterial);
        }
        // Hat, face and tail are always indexed, so their values must be valid indices into the
        // settings arrays.
        artContainer.EquipItems((this.weapon > 0) ? Global.settings.weaponsSingleHanded[this.weapon] : null, Global.settings.hats[this.hat], Global.settings.faces[this.face], Global.settings.tails[this.tail]);
        // Moves the whole spawned hierarchy onto the parent's layer.
        spawnedObject.SetLayerRecursively(this.parent.gameObject.layer, true);
    }

    public void CloseRewardPanel() {
        showRewardPanel.gameObject.SetActive(false);
        parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// For LonelyDog_2 the panel also lists LonelyDog_1's reward id as a second item; for other
    /// types that slot is an empty string. The preview parent is hidden while the reward panel is
    /// open.
    /// </summary>
    public void ShowRewardMode(string _itemName)
    {
        string activityTaskData2 = "";

        if (activityTaskData.activityTaskDesciption.type == ActivityTaskManager.AcitivityType.LonelyDog_2)
        {
            activityTaskData2 = ActivityTaskManager.Instance.GetActivityTaskDesciptionByType(ActivityTaskManager.AcitivityType.LonelyDog_1).reward.rewardValue;
        }
   
        showRewardPanel.gameObject.SetActive(true);
        showRewardPanel.isForActivityTask = true;
        showRewardPanel.InitPanel();
        showRewardPanel.Populate(new string[] { _itemName, activityTaskData2 });
        parent.gameObject.SetActive(false);
    }
}
