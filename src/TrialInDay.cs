/*
 * Offers the player a daily, ad-gated trial of a random equipment pack before a game starts.
 * RandomTrialPop asks TrialPop whether an offer is due and, if so, queues a popup whose model
 * callback PreviewBlob picks a pack and dresses the preview, keeping the chosen indices in fields.
 * A finished video (WatchVideo, then VideoCallBack) builds Equipment from those indices, applies
 * it to the local player and runs the stored play action. Skipping, a failed video or no offer
 * just runs the action, and the static skipPopCount counts games between offers.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrialInDay
{
   
    /// <summary>
    /// Created on first access through Instance; there is no locking.
    /// </summary>
    static TrialInDay m_Instance;
    public static TrialInDay Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new TrialInDay();
            }
            return m_Instance;
        }
    }
    /// <summary>
    /// Last pack index picked, so RandomIndex can avoid repeating it; -1 means none picked yet.
    /// </summary>
    private int lastRd = -1;
    PackItemStats.PackStat packStat;
    /// <summary>
    /// Indices set by PreviewBlob and read by VideoCallBack; PreviewBlob resets them to these
    /// defaults before each preview.
    /// </summary>
    int weapon = -1;
    int hat = 0;
    int face = 0;
    int tail = 0;
    int colour = -1;
    /// <summary>
    /// Starts the game; run on skip, when no offer is shown, after a finished video, or from the
    /// failure popup's button.
    /// </summary>
    System.Action PlayGameAction;
    public void RandomTrialPop(System.Action action)
    {
        // Cleared here so only a finished trial video sets it again.
        IsFormTrialInDay = false;
        PlayGameAction = action;
        bool isTrialAdvert = TrialPop();

        if (isTrialAdvert)
        {
            // Remaining trials are the server's daily limit minus today's count, e.g. limit 3 with
            // 1 used shows 2.
            string content = string.Format(GUIUtils.GetTermTranslation("LEFT_TIME"), (Yodo1OnlineManager.TrialCountInDay - PlayerProfile.GetStatInt(PlayerProfileStats.TrialCountInDay)));
            // Confirm runs WatchVideo and the other button runs SkipVideo. The model callback runs
            // PreviewBlob, which also sets the fields the reward uses.
            PopupMessageBase.PopupInfo info = new PopupMessageBase.PopupInfo(
                GUIUtils.GetTermTranslation("TRIAL"),
                null, null, content,
                PopupWindowContainer.PopupIDs.WithModel,
                WatchVideo, SkipVideo,
                (_m) => PreviewBlob(_m));
            MenuManager.instance.popupController.PopupOrQueue(info, true);
        }
        else
        {
            // With no offer shown, the countdown drops by one per call and stops at zero, so a
            // later call can show the offer.
            if (skipPopCount > 0)
            {
                skipPopCount -= 1;
            }
            if (PlayGameAction != null)
            {
                PlayGameAction.Invoke();
            }
        }

    }
    /// <summary>
    /// Games left before the next offer; with its initial 1 the first call shows no offer.
    /// </summary>
    public static int skipPopCount = 1;
    void SkipVideo()
    {
        // Skipping restarts the countdown from the server's skip interval.
        skipPopCount = Yodo1OnlineManager.TrialSkipPop;

        if (PlayGameAction != null)
        {
            PlayGameAction.Invoke();
        }
    }
    void WatchVideo()
    {
        // The click count is raised before its new total is sent as a user property.
        PlayerProfile.AddStat(PlayerProfileStats.ClickEquipmentAttemptAdvert, 1);
        Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_button_click", new string[] { "ad_position", "video_equipment_attempt" });
        Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.EquipmentAttempt.Click", null);
        Yodo1SdkManager.Instance.SwrveUserAnalyticsData(new Dictionary<string, string>() { { "Prop_ClickEquipmentAttemptAdvert", PlayerProfile.GetStatInt(PlayerProfileStats.ClickEquipmentAttemptAdvert).ToString() } });
        Yodo1SdkManager.Instance.ShowAdVideo(VideoCallBack);
    }
    void VideoCallBack(Yodo1AdvertState state)
    {
        if (state == Yodo1AdvertState.SUCCESSFUL)
        {
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "video_equipment_attempt", "is_success", "yes" });
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_view", new string[] { "ad_position", "video_equipment_attempt", "is_completed", "yes" });
            Yodo1SdkManager.Instance.SwrveAnalyticsData("VideoAdvert.EquipmentAttempt.Finish", null);
            // A finished video restarts the countdown from a separate server value and uses one of
            // today's trials.
            skipPopCount = Yodo1OnlineManager.TrialWatchVDPop;
            PlayerProfile.AddStat(PlayerProfileStats.TrialCountInDay, 1);
            if (PlayGameAction != null)
            {
                IsFormTrialInDay = true;
                // Uses the indices from the most recent PreviewBlob and the podium saved in prefs.
                Equipment eq = new Equipment(colour, weapon, hat, face, tail, Equipment.MakeFromPlayerPrefs().podium);
                PlayerController.localInstance.RefreshBlob(eq);
                PlayGameAction.Invoke();
            }
        }
        else
        {
            Yodo1SdkManager.Instance.ToutiaoAnalyticsData("ad_show", new string[] { "ad_position", "video_equipment_attempt", "is_success", "no" });
            // The popup's single button runs PlayGameAction, so the game still starts without the
            // trial.
            PopupMessageBase.PopupInfo info = new PopupMessageBase.PopupInfo(
               GUIUtils.GetTermTranslation("NETWORK_TITLE"),
               null, GUIUtils.GetTermTranslation("VIDEOFAIL"),
               GUIUtils.GetTermTranslation("YES"),
               PopupWindowContainer.PopupIDs.SingleOption, PlayGameAction);
            MenuManager.instance.popupController.PopupOrQueue(info, true);
        }
    }
    /// <summary>
    /// True only after a finished trial video, until the next RandomTrialPop.
    /// </summary>
    internal bool IsFormTrialInDay;
    int RandomIndex()
    {
        // Each call seeds a new Random from a fresh Guid hash and picks in [0, Length).
        int rd = new System.Random(System.Guid.NewGuid().GetHashCode()).Next(0, PackItemStats.packStatsTrial.Length);
        // Two or fewer packs accept a repeat; otherwise a roll equal to lastRd recurses, e.g. 5
        // packs with lastRd 3 reroll a 3.
        if (lastRd != rd || PackItemStats.packStatsTrial.Length <= 2)
        {
            lastRd = rd;
            return rd;
        }
        else
        {
            return RandomIndex();
        }
    }

    void PreviewBlob(GameObject spawnedObject)
    {
        // Reset so fields a pack leaves empty do not keep values from the previous preview.
        weapon = -1;
        hat = 0;
        face = 0;
        tail = 0;
        colour = -1;
        packStat = PackItemStats.packStatsTrial[RandomIndex()];
        UnlockableWeapon theStats = null;

        if (!string.IsNullOrEmpty(packStat.color))
            colour = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.COLOR, packStat.color);
        if (!string.IsNullOrEmpty(packStat.weapon))
            weapon = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.WEAPON, packStat.weapon);
        if (!string.IsNullOrEmpty(packStat.hat))
            hat = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.HAT, packStat.hat);
        if (!string.IsNullOrEmpty(packStat.face))
            face = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.FACE, packStat.face);
        if (!string.IsNullOrEmpty(packStat.tail))
            tail = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.TAIL, packStat.tail);

        ArtContainer theArt = spawnedObject.GetComponent<ArtContainer>();
        // Only a weapon index above 0 looks up a single-handed weapon; 0 or -1 passes the null
        // theStats.
        theArt.EquipItems(weapon > 0 ? Global.settings.weaponsSingleHanded[weapon] : theStats, Global.settings.hats[hat], Global.settings.faces[face], Global.settings.tails[tail]);
        // Reapplies the object's own layer to its children after the new items are attached.
        Helpers.SetLayerRecursively(spawnedObject, spawnedObject.layer);

        // Colour 0 or -1 keeps the model's current materials.
        if (colour > 0)
        {
            UnlockableColour col = Global.settings.colours[colour];
            theArt.SwapMaterial(col.innerMaterial, col.outerMaterial);
        }

    }

    public static bool TrialPop()
    {

        // An offer needs the countdown at zero, a ready video ad, and today's trial count below
        // the server limit.
        return skipPopCount == 0 && (Yodo1U3dAdvert.VideoIsReady()) && PlayerProfile.GetStatInt(PlayerProfileStats.TrialCountInDay) < Yodo1OnlineManager.TrialCountInDay;
    }
}
