/*
 * Survey panel with five toggle groups whose chosen answers are stored as numeric codes in
 * amoutKey. Start attaches one handler per group to the group's child toggles; each handler turns
 * the active toggle's GameObject name into a code and stores it under that group's key. Submit
 * grants the reward only once all five keys hold an answer, and otherwise shows a tip popup.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static StaticStrings;

public class PlayerSurvey : MonoBehaviour
{
    [SerializeField]
    ToggleGroup ageGroup;
    [SerializeField]
    ToggleGroup abilityGroup;
    [SerializeField]
    ToggleGroup mapGroup;
    [SerializeField]
    ToggleGroup FFAGroup;
    [SerializeField]
    ToggleGroup improveGroup;


    [SerializeField]
    PanelNotifier notifier;
    // Start is called before the first frame update
    void Start()
    {
        RegistToggleGroup(ageGroup, OnValChangedAgeGroup);
        RegistToggleGroup(abilityGroup, OnValChangedAbilityGroup);
        RegistToggleGroup(mapGroup, OnValChangedMapGroup);
        RegistToggleGroup(FFAGroup, OnValChangedFFAGroup);
        RegistToggleGroup(improveGroup, OnValChangedImproveGroup);
    }

    /// <summary>
    /// Only toggles active at Start get the listener, and it fires on both on and off changes.
    /// </summary>
    public void RegistToggleGroup(ToggleGroup toggleGroup, UnityEngine.Events.UnityAction<bool> action)
    {
        var list = toggleGroup.GetComponentsInChildren<Toggle>();
        foreach (var item in list)
        {
            item.onValueChanged.AddListener(action);
        }
    }

    public void OnValChangedAgeGroup(bool value)
    {
        // Codes come from toggle names: "<14" is 1, "14-24" is 2, ">24" is 3; any other name gives
        // 0.
        int amount = 0;
        var list = ageGroup.ActiveToggles();
        foreach (var item in list)
        {
            // When the change is a toggle turning off, value is false and nothing is recorded, so
            // the earlier answer stays.
            if (item.isOn && value)
            {
                switch (item.name)
                {
                    case "<14": amount = 1;
                        break;
                    case "14-24": amount = 2;
                        break;
                    case ">24": amount = 3;
                        break;
                    default:
                        break;
                }
            }
        }
        // Zero is never stored, so an unknown name or an off event does not count toward the five
        // answers Submit needs.
        if (amount != 0)
            amoutKey[DailyAnalyticsKey.ageGroup] = amount;
    }

    public void OnValChangedAbilityGroup(bool value)
    {
        int amount = 0;
        var list = abilityGroup.ActiveToggles();
        foreach (var item in list)
        {
            if (item.isOn && value)
            {
                switch (item.name)
                {
                    // "yes" is 1 and "no" is 2, the same coding the map, FFA and improve groups
                    // use.
                    case "yes": amount = 1;
                        break;
                    case "no": amount = 2;
                        break;
                    default:
                        break;
                }
            }
        }
        if (amount != 0)
            amoutKey[DailyAnalyticsKey.abilityGroup] = amount;
    }

    public void OnValChangedMapGroup(bool value)
    {
        int amount = 0;
        var list = mapGroup.ActiveToggles();
        foreach (var item in list)
        {
            if (item.isOn && value)
            {
                switch (item.name)
                {
                    case "yes": amount = 1;
                        break;
                    case "no": amount = 2;
                        break;
                    default:
                        break;
                }
            }
        }
        if (amount != 0)
            amoutKey[DailyAnalyticsKey.mapGroup] = amount;
    }
    public void OnValChangedFFAGroup(bool value)
    {
        int amount = 0;
        var list = FFAGroup.ActiveToggles();
        foreach (var item in list)
        {
            if (item.isOn && value)
            {
                switch (item.name)
                {
                    case "yes":
                        amount = 1;
                        break;
                    case "no":
                        amount = 2;
                        break;
                    default:
                        break;
                }
            }
        }
        if (amount != 0)
            amoutKey[DailyAnalyticsKey.FFAGroup] = amount;
    }

    public void OnValChangedImproveGroup(bool value)
    {
        int amount = 0;
        var list = improveGroup.ActiveToggles();
        foreach (var item in list)
        {
            if (item.isOn && value)
            {
                switch (item.name)
                {
                    case "yes": amount = 1;
                        break;
                    case "no": amount = 2;
                        break;
                    default:
                        break;

                }
            }
        }
        if (amount != 0)
            amoutKey[DailyAnalyticsKey.improveGroup] = amount;
    }

    /// <summary>
    /// Holds one entry per answered group; answering a group again overwrites its entry rather than
    /// adding one.
    /// </summary>
    Dictionary<string, int> amoutKey = new Dictionary<string, int>();
    public void Submit()
    {
        // Fewer than five entries means a question is still unanswered; the popup is shown or
        // queued and no reward is given.
        if (amoutKey.Count < 5)
        {
            var info = new PopupMessageBase.PopupInfo("Tip", null, "Answer of the questions to receive your reward", "OK", PopupWindowContainer.PopupIDs.SingleOption, null);
            MenuManager.instance.popupController.PopupOrQueue(info);
            return;
        }
        PlayfabManager.instance.AddSurveyReward();
        notifier.TransitionAll();
    }
}
