/*
 * Holds the main menu's scene references as a singleton and runs its startup. Start registers
 * activity tasks, starts the tutorial if it has not been played, builds the player previews and
 * the player controller, and checks daily rewards, trial counters and registration time. Checks
 * that need network time either run at once when Global.IsAlreadyGetTime is set, or subscribe a
 * handler to Global.getNetTimeComplete that unsubscribes itself after running.
 * RegisterActivityTask stays subscribed from Awake until OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using dalratra;
using System;

public class MenuManager : MonoBehaviour
{
  [Header("Hierarchy")]
  public ReleaseNotesHandler releaseNotesHandler;
  [SerializeField]
  private Camera camera3D;
  public SelectionMenuEquipment equipMenu;
  public SelectionMenuAbility abilityMenu;
  public RuneSelection runeSelection;
  public PopupWindowUI popupController;
  public MainMenuScrollNav scrollNav;
  public SearchForGameScreen searchForGameScreen;
  public UIUpgradesScreen upgradesScreen;
  public GameObject fullScreenBlocker;
  public DialoguePopup dialoguePopup;
  public GameObject dailyWarning;
  public GameObject TryskillTips;
  [Header("3D objects")]
  public SpawnObjectOnCreate[] playerPreviews;
  internal ArtContainer[] playerArt;
  public Transform[] playerPodiumPreviews;
  public GameObject obj;
  public Text txt;
  public GameObject Btn_Subscription;

  public static MenuManager instance;
  PanelSwitchNotifier panelSwitchNotifier;
  public GameObject PropertyUI;

  public ActivityTaskButton activityTaskButton;

  void Awake()
  {
    if (instance != null)
    {
      // A second MenuManager throws instead of replacing the first.
      throw new UnityException("Singleton instance already exists");
    }
    instance = this;
    Global.getNetTimeComplete += RegisterActivityTask;
  }

  void Start()
  {
    RegisterActivityTask();

    if (TutorialManager.HasPlayedTutorial() == false)
    {
      PhotonNetworkManager.instance.StartTutorialGame(false, false);
    }

    playerArt = new ArtContainer[playerPreviews.Length];
    for (int i = 0; i < playerPreviews.Length; i++)
    {
      // Forces each preview to spawn now so its ArtContainer can be cached at the same index of
      // playerArt.
      playerArt[i] = playerPreviews[i].GetSpawnedObjectOrSpawnIfNotYetSpawned().GetComponent<ArtContainer>();
    }
    StartCoroutine(DelayedCreatePlayer());
    isoldPlayer();
    PopUIStuff();
    Btn_Subscription.SetActive(false);
    if (Global.IsAlreadyGetTime)
    {
      showDailyTips();
    }
    else
    {
      Global.getNetTimeComplete += RefreshTime;
    }
    TryskillTips.SetActive(ShowTrySillTips());
    RegistrationTime();
    UpgradeWarin.instance.showTxt(obj, txt);
    // Once a day has passed since TrialTime, the day's trial count returns to 0 and TrialTime
    // becomes this login.
    if (Global.IsPassDay(PlayerProfile.GetStatString(PlayerProfileStats.TrialTime)))
    {
      PlayerProfile.SetStat(PlayerProfileStats.TrialCountInDay, 0);
      PlayerProfile.SetStat(PlayerProfileStats.TrialTime, Global.LoginTime.ToString());
    }
    ChangePropertyState();
  }

  private void PopUIStuff()
  {
    // A pending jump target other than EOR opens that screen, is reset to EOR, and skips the
    // nickname and daily panel steps.
    if (TTSDK.jumpID != PanelID.EOR)
    {
      PanelManager.Instance.EnableScreen(TTSDK.jumpID);
      TTSDK.jumpID = PanelID.EOR;
      return;
    }

    if (SaveGameManager.TutorialFinish)
    {
      SaveGameManager.TutorialFinish = false;
      PanelManager.Instance.EnableScreen(PanelID.SetNickName);
    }

    // isRefresh stays 0 until ShowDailyPanel sets it to 1, which only happens when
    // DailyReward.FirstDay is not 0.
    if (SaveGameManager.isRefresh == 0)
    {
      Btn_Subscription.SetActive(false);
      StartCoroutine(ShowDailyPanel());
    }
  }


  public void ChangePropertyState()
  {
    // LoadingPanel also calls this while its screen is fully covered.
    if (GameModeManager.instance.inFreeForAll || GameModeManager.instance.gameMode == GameModeManager.GameMode.NOVICETUTORIAL)
    {
      PropertyUI.SetActive(true);
    }
    else
    {
      PropertyUI.SetActive(false);
    }
  }

  void RegistrationTime()
  {
    // Stores the registration time once, taken from the login time now or when network time
    // arrives.
    if (string.IsNullOrEmpty(PlayfabPrefs.GetString(PlayerDataKeys.RegistrationTime)))
    {
      if (Global.IsAlreadyGetTime)
      {
        PlayfabPrefs.SetString(PlayerDataKeys.RegistrationTime, Global.LoginTime.ToString());
      }
      else
      {
        Global.getNetTimeComplete += NetworkGetTimeDelegate;
      }
    }
  }

  void NetworkGetTimeDelegate()
  {
    PlayfabPrefs.SetString(PlayerDataKeys.RegistrationTime, Global.LoginTime.ToString());
    Global.getNetTimeComplete -= NetworkGetTimeDelegate;
  }

  IEnumerator DelayedShowReleaseNotes()
  {
    yield return null;
    yield return null;
    releaseNotesHandler.ShowReleaseNotesIfNecessary();
  }

  public void Set3DCameraEnabled(bool _enable)
  {
    camera3D.enabled = _enable;
  }

  void OnDestroy()
  {
    NotiIcon.SerializeItemsNotYetSelected();
    Global.getNetTimeComplete -= RegisterActivityTask;
  }

  public void Click_5v5()
  {
    PanelManager.Instance.SwitchToScreen(PanelID.MainMenu, PanelID.InviteRoom);
  }

  public static IEnumerator DelayedCreatePlayer()
  {
    // ReadyForFight is called before the wait; the PlayerController prefab is created at the
    // origin at the end of the frame.
    PhotonGameController.instance.ReadyForFight();
    yield return new WaitForEndOfFrame();
    Instantiate(Resources.Load("PlayerController"), Helpers.Vec3Zero, Quaternion.identity);
  }

  IEnumerator ShowDailyPanel()
  {
    // After one second, the daily panel is shown only if the first day is known, ReceiveDay is 6
    // or less, a day has passed since the last claim and the Popups screen is closed; every other
    // case hides it.
    yield return new WaitForSeconds(1);
    if (DailyReward.FirstDay != 0)
    {
      SaveGameManager.isRefresh = 1;
      if (DailyReward.ReceiveDay <= 6 && Global.IsPassDay(PlayerProfile.GetStatString(PlayerProfileStats.DailyRewardTime)) && !PanelManager.Instance.IsScreenEnabled(PanelID.Popups))
      {
        PanelManager.Instance.EnableScreen(PanelID.DailyRward);
      }
      else
      {
        PanelManager.Instance.DisableScreen(PanelID.DailyRward);
      }
    }
    else
    {
      PanelManager.Instance.DisableScreen(PanelID.DailyRward);
    }
  }

  void DailyRewardRetroactive()
  {
    // With no stored time, this login counts as a single day.
    if (string.IsNullOrEmpty(DailyReward.currentTime))
    {
      DailyReward.currentTime = Global.LoginTime.ToString();
      DailyReward.currentDay++;
      int next = DailyReward.currentDay + 1;
      SaveGameBase<SaveDailyRwardInfo>.Instance.SetData(next, 0);
    }
    else
    {
      DateTime time = Convert.ToDateTime(DailyReward.currentTime);
      DateTime now = Global.LoginTime;
      // Rebuilding both values from year, month and day drops the time of day. So 23:50 on one day
      // to 00:10 two days later counts as 2 days, although it is only just over 24 hours.
      DateTime currentTime = Convert.ToDateTime(string.Format("{0}-{1}-{2}", time.Year, time.Month, time.Day));
      DateTime lastTime = Convert.ToDateTime(string.Format("{0}-{1}-{2}", now.Year, now.Month, now.Day));
      int betweenDay = (lastTime - currentTime).Days;

      if (betweenDay >= 1)
      {
        DailyReward.currentTime = Global.LoginTime.ToString();
        // For example, currentDay 3 with a gap of 2 becomes 5, and 6 and 0 are passed to SetData.
        DailyReward.currentDay += betweenDay;
        int next = DailyReward.currentDay + 1;
        SaveGameBase<SaveDailyRwardInfo>.Instance.SetData(next, 0);
      }
    }
  }

  void getTime()
  {
    DailyRewardRetroactive();
    Global.getNetTimeComplete -= getTime;
  }

  void isoldPlayer()
  {
    // On first load only, a player who has already received days is marked old; old players skip
    // the catch-up below.
    if (DailyReward.isFirstload)
    {
      if (!DailyReward.isOldPlayer && DailyReward.ReceiveDay > 0)
      {
        DailyReward.isOldPlayer = true;
      }
      DailyReward.isFirstload = false;
    }

    if (!DailyReward.isOldPlayer)
    {
      if (Global.IsAlreadyGetTime)
      {
        DailyRewardRetroactive();
      }
      else
      {
        Global.getNetTimeComplete += getTime;
      }
    }
  }

  void closeSubscribeChestPanel()
  {
    // Runs 2.5 seconds after the subscription chest screen opens, grants one legendary chest, then
    // moves on to the daily panel; CancelInvoke drops any other pending call of itself.
    PanelManager.Instance.DisableScreen(PanelID.SubscibeShowChest);
    SaveGameBase<SaveGameInventory>.Instance.AddCurrency(CurrencyTypes.LegendaryChests, 1, false);
    StartCoroutine(ShowDailyPanel());
    CancelInvoke("closeSubscribeChestPanel");
  }

  public int PerPlayerLevel
  {
    get
    {
      // Defaults to 2 when nothing is stored.
      return PlayfabPrefs.GetInt("PerPlayerLevel", 2);
    }
    set
    {
      PlayfabPrefs.SetInt("PerPlayerLevel", value);
    }
  }

  void RefreshTime()
  {
    Global.getNetTimeComplete -= RefreshTime;
    showDailyTips();
  }

  public void showDailyTips()
  {
    if (Global.IsPassDay(PlayerProfile.GetStatString(PlayerProfileStats.DailyRewardTime)) && DailyReward.ReceiveDay <= 6)
    {
      dailyWarning.SetActive(true);
    }
    else
    {
      dailyWarning.SetActive(false);
    }
  }

  public void RewardChest()
  {
    if (SaveGameManager.isPurchaseSubscription && Global.IsPassDay(SaveGameManager.getSubscriptionChestTime))
    {
      // The chest time is set to this login before the screen opens, so the next IsPassDay check
      // measures from this login.
      SaveGameManager.getSubscriptionChestTime = Global.LoginTime.ToString();
      PanelManager.Instance.EnableScreen(PanelID.SubscibeShowChest);
      Invoke("closeSubscribeChestPanel", 2.5f);
    }
  }

  public static bool ShowTrySillTips()
  {
    if (SaveGameManager.isShowedTrySkillTips && PlayerProfile.GetStatInt(PlayerProfileStats.Level, 0) >= Yodo1OnlineManager.showTrySillTips)
    {
      return true;
    }
    return false;
  }

  void reFreshSubscribe()
  {
    Global.getNetTimeComplete -= reFreshSubscribe;

    // Unlike RewardChest, this also requires ShowSubscription, and otherwise it falls back to the
    // daily panel.
    if (SaveGameManager.isPurchaseSubscription && Global.IsPassDay(SaveGameManager.getSubscriptionChestTime) && Yodo1OnlineManager.ShowSubscription)
    {
      Debug.LogError("弹出界面" + SaveGameManager.getSubscriptionChestTime);
      SaveGameManager.getSubscriptionChestTime = Global.LoginTime.ToString();
      PanelManager.Instance.EnableScreen(PanelID.SubscibeShowChest);
      Invoke("closeSubscribeChestPanel", 2.5f);
    }
    else
    {
      StartCoroutine(ShowDailyPanel());
    }
  }

  void RegisterActivityTask()
  {
    // Runs at Start and again each time network time arrives, so activities are re-registered and
    // the button re-initialised each time.
    ActivityTaskManager.RegisterActivities();
    activityTaskButton.Init();
  }
}
