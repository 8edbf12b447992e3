/*
 * Runs a timed reward forge. Items not yet fully earned are kept in a locked list, weighted by
 * rarity, and one is drawn when a countdown ends. Init builds the lists and then either starts a
 * fresh countdown or resumes the saved one, first waiting for Global network time if it has not
 * arrived. The saved completion time stamp is the shared state: match ends and video rewards move
 * it earlier, and a one-second repeating invoke ticks it down through CountDownDelegate.
 * ChangeItemData moves items to the unlocked list as they are obtained.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ForgeManager : MonoBehaviour
{
    public static ForgeManager Instance;
    /// <summary>
    /// The one-second step that CountDownInvoke subtracts on each tick.
    /// </summary>
    private TimeSpan t_subTime = new TimeSpan(0, 0, 1);

    //Reward Item Rarity Weight
    public List<ItemRarityWeight> m_itemRarityWeight;
    //Final Reward Item List
    public List<ForgeRewardData> m_lockList = new List<ForgeRewardData>();
    //Before Select Item List
    public List<ForgeRewardData> m_unlockList = new List<ForgeRewardData>();

    /// <summary>
    /// Remaining time, first computed against Global.LoginTime and then decremented locally once
    /// per second.
    /// </summary>
    private TimeSpan t_countDown;
    /// <summary>
    /// Sum of all rarity weights, which is the upper bound of the weighted roll.
    /// </summary>
    private int m_rewardWeightSum;

    internal Action<TimeSpan> CountDownDelegate;
    internal Action<ForgeMainBtnCtrl.ForgeNotificationState> MainNotificationDelegate;
    internal Boolean IsComplete;

    void Awake()
    {
        // The first instance wins, and later copies leave Instance unchanged.
        if (Instance == null)
            Instance = this;
    }

    #region main method

    public void Init()
    {
        // Must run first, because the refresh paths decide whether the forge is finished by
        // checking m_lockList.
        GetItemData();

        IsComplete = false;
        // An empty stamp means no countdown has been saved yet, so a new one is started.
        if (string.IsNullOrEmpty(ForgeSaveGameData.ForgeCompleteTimeStamp))
        {
            if (Global.IsAlreadyGetTime)
            {
                RefreshData();
            }
            else
            {
                // The handler removes itself after it runs, so it fires only once.
                Global.getNetTimeComplete += GetFirstCurrentTime;
            }
        }
        else
        {
            if (Global.IsAlreadyGetTime)
            {
                RefreshCountDown();
            }
            else
            {
                Global.getNetTimeComplete += GetOtherCurrentTime;
            }
        }

    }

    //Get Reward Data By Local Data
    private void GetItemData()
    {
        m_rewardWeightSum = 0;
        // Ascending sort by weight. RandomByWeight walks this order when it accumulates weights.
        m_itemRarityWeight.Sort(delegate (ItemRarityWeight x, ItemRarityWeight y)
        {
            if (x.m_weight > y.m_weight)
                return 1;
            else if (x.m_weight == y.m_weight)
                return 0;
            else
                return -1;
        });

        for (int i = 0; i < m_itemRarityWeight.Count; i++)
        {
            
            m_itemRarityWeight[i].m_lockItemCount = 0;
            m_rewardWeightSum += m_itemRarityWeight[i].m_weight;
        }

        ForgeRewardData t_data;

        // Each settings array is walked from index 1, so its first entry is never offered.
        for (int i = 1; i < Global.settings.colours.Length; i++)
        {
            t_data = new ForgeRewardData(Global.settings.colours[i].id, SelectionMenuEquipment.EquipmentTypes.COLOR, dalratra.Singleton<ShopItems>.Instance.GetShopItemInfo(Global.settings.colours[i].id).itemClass.ToLower());
            AddItemData(t_data);
        }

        
        for (int i = 1; i < Global.settings.weaponsSingleHanded.Length; i++)
        {
            // A weapon with no shop entry is logged and skipped. Colours are not checked this way.
            if (dalratra.Singleton<ShopItems>.Instance.GetShopItemInfo(Global.settings.weaponsSingleHanded[i].id) == null)
            {
                Debug.LogError(Global.settings.weaponsSingleHanded[i].id);
                continue;
            }
            t_data = new ForgeRewardData(Global.settings.weaponsSingleHanded[i].id, SelectionMenuEquipment.EquipmentTypes.WEAPON, dalratra.Singleton<ShopItems>.Instance.GetShopItemInfo(Global.settings.weaponsSingleHanded[i].id).itemClass.ToLower());
            AddItemData(t_data);
        }


        
        for (int i = 1; i < PackItemStats.packStatsShop.Length; i++)
        {
            // Pack rarity is stored as a string and parsed here. int.Parse throws if the string is
            // not an integer.
            t_data = new ForgeRewardData(PackItemStats.packStatsShop[i].packID, SelectionMenuEquipment.EquipmentTypes.PACK, int.Parse(PackItemStats.packStatsShop[i].rarity));
            AddItemData(t_data);
        }

        // Second pass after all items are sorted. Example: with weights Common 60, Rare 30 and
        // Epic 10, and no locked Epic items, the weights become 60, 30 and 0, the sum becomes 90,
        // and the re-sort moves Epic first.
        m_rewardWeightSum = 0;

        for (int i = 0; i < m_itemRarityWeight.Count; i++)
        {
            if (m_itemRarityWeight[i].m_lockItemCount <= 0)
            {
                m_itemRarityWeight[i].m_weight = 0;
            }
            m_rewardWeightSum += m_itemRarityWeight[i].m_weight;
        }

        m_itemRarityWeight.Sort(delegate (ItemRarityWeight x, ItemRarityWeight y)
        {
            if (x.m_weight > y.m_weight)
                return 1;
            else if (x.m_weight == y.m_weight)
                return 0;
            else
                return -1;
        });
    }

    /// <summary>
    /// An item not yet owned is locked and counted under its rarity. An owned item with a skill
    /// effect stays locked until its saved obtain count reaches 2. Any other owned item is
    /// unlocked.
    /// </summary>
    private void AddItemData(ForgeRewardData _data)
    {
        if (SaveGameInventory.Instance.GetItem(_data.m_itemID) != null)
        {
            if (dalratra.Singleton<SkillEffects>.Instance.allData.ContainsKey(_data.m_itemID))
            {
                int t_count = SavePlayerObtainEquipeCount.Instance.GetData(_data.m_itemID);
                _data.m_effectLevel = t_count;

                if ( t_count >= 2)
                {
                    m_unlockList.Add(_data);
                }
                else
                {
                    ChangeDataRarityCount(_data, 1);
                    m_lockList.Add(_data);
                }
            }
            else
            {
                m_unlockList.Add(_data);
            }

        }
        else
        {
            ChangeDataRarityCount(_data, 1);
            m_lockList.Add(_data);
        }
    }

    /// <summary>
    /// Adds _value to the lock count of the item's rarity, zeroes that rarity's weight once the
    /// count is 0 or less, then recomputes the sum. Weights zeroed here are never restored by this
    /// method. The list is re-sorted only when the sum changed.
    /// </summary>
    private void ChangeDataRarityCount(ForgeRewardData _data, int _value)
    {
        int t_itemRaritySum = m_rewardWeightSum;

        m_rewardWeightSum = 0;

        for (int i = 0; i < m_itemRarityWeight.Count; i++)
        {
            if (_data.m_rarity == m_itemRarityWeight[i].m_rarity)
            {
                m_itemRarityWeight[i].m_lockItemCount += _value;
                if (m_itemRarityWeight[i].m_lockItemCount <= 0)
                {
                    m_itemRarityWeight[i].m_weight = 0;
                }
            }

            m_rewardWeightSum += m_itemRarityWeight[i].m_weight;
        }

        if (t_itemRaritySum != m_rewardWeightSum)
        {
            m_itemRarityWeight.Sort(delegate (ItemRarityWeight x, ItemRarityWeight y)
            {
                if (x.m_weight > y.m_weight)
                    return 1;
                else if (x.m_weight == y.m_weight)
                    return 0;
                else
                    return -1;
            });
        }
    }

    /// <summary>
    /// The forge is finished once no locked items remain.
    /// </summary>
    public Boolean IsAllFinish()
    {
        Boolean isFinish = false;

        if (m_lockList.Count <= 0)
        {
            isFinish = true;
        }

        return isFinish;
    }

    public ForgeRewardData GetRandomItem()
    {
        ForgeRewardData t_data = null;

        // The rolled rarity is expected to hold at least one locked item. Giving empty rarities a
        // weight of 0 keeps them from being rolled while any weight is positive.
        ItemRarityWeight t_rarity = RandomByWeight();

        List<int> t_list = new List<int>();

        for (int i = 0; i < m_lockList.Count; i++)
        {
            if (m_lockList[i].m_rarity == t_rarity.m_rarity)
            {
                t_list.Add(i);
            }
        }

        // The integer Range excludes its maximum, so any index in t_list can be picked.
        int t_num = UnityEngine.Random.Range(0, t_list.Count);

        t_data = m_lockList[t_list[t_num]];


        // Grants the item to the inventory here. Moving it between the lists is done separately by
        // ChangeItemData.
        SaveGameInventory.Instance.AddItem(dalratra.Singleton<ShopItems>.Instance.GetShopItemInfo(t_data.m_itemID));

        return t_data;
    }

    private ItemRarityWeight RandomByWeight()
    {
        //First Time Random Reward 
        if (ForgeSaveGameData.ForgeFirstReceiveReward)
        {
            // The flag is cleared before rolling, so the Legendary-or-Mythic rule is tried only
            // once, even when it falls through to the general roll.
            ForgeSaveGameData.ForgeFirstReceiveReward = false;

            int t_weightSum = 0;

            for (int i = 0; i < m_itemRarityWeight.Count; i++)
            {
                if (m_itemRarityWeight[i].m_rarity == ItemRarities.Legendary || m_itemRarityWeight[i].m_rarity == ItemRarities.Mythic)
                {
                    if (m_itemRarityWeight[i].m_weight > 0)
                    {
                        t_weightSum += m_itemRarityWeight[i].m_weight;
                    }
                }
            }

            if (t_weightSum > 0)
            {
                // Example: Mythic 2 sorts ahead of Legendary 8 in ascending order. A roll from 1
                // to 10 picks Mythic on 1 or 2 and Legendary on 3 to 10.
                int t_weightRandom = UnityEngine.Random.Range(1, t_weightSum + 1);
                int t_temp = 0;

                for (int i = 0; i < m_itemRarityWeight.Count; i++)
                {
                    if (m_itemRarityWeight[i].m_rarity == ItemRarities.Legendary || m_itemRarityWeight[i].m_rarity == ItemRarities.Mythic)
                    {
                        t_temp += m_itemRarityWeight[i].m_weight;

                        if (t_weightRandom <= t_temp)
                        {
                            return m_itemRarityWeight[i];
                        }
                    }
                }
            }
        }

        // A zero-weight entry never matches, because the running total does not grow past it. Null
        // is returned only when the sum is 0.
        int t_weight = UnityEngine.Random.Range(1, m_rewardWeightSum + 1);
        int t_weightTemp = 0;

        for (int i = 0; i < m_itemRarityWeight.Count; i++)
        {
            t_weightTemp += m_itemRarityWeight[i].m_weight;

            if (t_weight <= t_weightTemp)
            {
                return m_itemRarityWeight[i];
            }
        }

        return null;
    }

    /// <summary>
    /// An item with a skill effect raises and saves its effect level, and unlocks only at level 2.
    /// Any other matching item unlocks at once. Unlocking lowers its rarity's lock count.
    /// </summary>
    public void ChangeItemData(ItemInfo _itemInfo)
    {
        for (int i = 0; i < m_lockList.Count; i++)
        {
            if (m_lockList[i].m_itemID == _itemInfo.ItemId)
            {
                if (dalratra.Singleton<SkillEffects>.Instance.allData.ContainsKey(m_lockList[i].m_itemID))
                {
                    m_lockList[i].m_effectLevel++;

                    SavePlayerObtainEquipeCount.Instance.SetData(m_lockList[i].m_itemID, m_lockList[i].m_effectLevel);

                    if ( m_lockList[i].m_effectLevel >= 2)
                    {
                        ChangeDataRarityCount(m_lockList[i], -1);

                        m_unlockList.Add(m_lockList[i]);
                        m_lockList.RemoveAt(i);
                    }
                }
                else
                {
                    ChangeDataRarityCount(m_lockList[i], -1);

                    m_unlockList.Add(m_lockList[i]);
                    m_lockList.RemoveAt(i);
                }
            }
        }
    }

    public void RefreshCountDown()
    {
        // Cancels any running tick first so that repeated refreshes do not stack invokes.
        CancelInvoke("CountDownInvoke");

        if (IsAllFinish())
        {
            MainNotificationDelegate?.Invoke(ForgeMainBtnCtrl.ForgeNotificationState.Null);
            return;
        }

        if (string.IsNullOrEmpty(ForgeSaveGameData.ForgeCompleteTimeStamp))
        {
            MainNotificationDelegate?.Invoke(ForgeMainBtnCtrl.ForgeNotificationState.Null);
            return;
        }

        // Convert.ToDateTime parses with the current culture, matching the DateTime.ToString used
        // when the stamp is written.
        DateTime t_completeTime = Convert.ToDateTime(ForgeSaveGameData.ForgeCompleteTimeStamp.Trim());

        // Measured against login time rather than the live clock. After that the local ticks keep
        // it moving.
        t_countDown = t_completeTime.Subtract(Global.LoginTime);

        if (t_countDown.TotalSeconds > 0)
        {
            IsComplete = false;

            InvokeRepeating("CountDownInvoke", 0.0f, 1.0f);

            if (ShowVideoButton())
            {
                MainNotificationDelegate?.Invoke(ForgeMainBtnCtrl.ForgeNotificationState.Video);
            }
            else
            {
                MainNotificationDelegate?.Invoke(ForgeMainBtnCtrl.ForgeNotificationState.Null);
            }
        }
        else
        {
            MainNotificationDelegate?.Invoke(ForgeMainBtnCtrl.ForgeNotificationState.Receive);
            // An overdue countdown is shown as zero and marked complete.
            t_countDown = TimeSpan.Zero;
            IsComplete = true;
            CountDownDelegate?.Invoke(t_countDown);
        }
    }


    public void GameEndSubtractTime()
    {
        // Once complete, match results no longer shorten the timer.
        if (IsComplete)
        {
            return;
        }

        GameModeManager.GameMode t_gameMode = GameModeManager.instance.gameMode;

        if (t_gameMode == GameModeManager.GameMode.FREE_FOR_ALL)
        {
            SubtractForgeCountDown(0, Yodo1OnlineManager.FinishEloModeSubtractTime, 0);
        }
        else if (t_gameMode == GameModeManager.GameMode.TEAM_5V5)
        {
            SubtractForgeCountDown(0, Yodo1OnlineManager.FinishEloModeSubtractTime, 0);
        }
        else if (t_gameMode == GameModeManager.GameMode.INFINITI)
        {
            // Infinite mode gets half the minutes, rounded down by integer division. Example: 15
            // becomes 7. Modes not listed subtract nothing but still refresh.
            SubtractForgeCountDown(0, Yodo1OnlineManager.FinishEloModeSubtractTime / 2, 0);
        }

        RefreshCountDown();
    }

    public void VideoSubtractTime()
    {
        SubtractForgeCountDown(Yodo1OnlineManager.ForgeVideoSubtractTime, 0, 0);

        RefreshCountDown();
    }

    private void SubtractForgeCountDown(int _hours, int _minutes, int _seconds)
    {
        DateTime t_completeTime = Convert.ToDateTime(ForgeSaveGameData.ForgeCompleteTimeStamp.Trim());

        // Moves the saved completion time earlier by the given hours, minutes and seconds, and
        // writes it back in the same string form.
        ForgeSaveGameData.ForgeCompleteTimeStamp = t_completeTime.Subtract(new TimeSpan(_hours, _minutes, _seconds)).ToString();
    }

    private void GetFirstCurrentTime()
    {
        RefreshData();

        Global.getNetTimeComplete -= GetFirstCurrentTime;
    }

    private void GetOtherCurrentTime()
    {
        RefreshCountDown();

        Global.getNetTimeComplete -= GetOtherCurrentTime;
    }

    /// <summary>
    /// Starts a new countdown ending ForgeTotalTime minutes after login time, unless nothing is
    /// left to unlock.
    /// </summary>
    public void RefreshData()
    {
        if (IsAllFinish())
        {
            MainNotificationDelegate?.Invoke(ForgeMainBtnCtrl.ForgeNotificationState.Null);
            return;
        }

        DateTime t_completeTime = Global.LoginTime;

        t_completeTime = t_completeTime.AddMinutes(Yodo1OnlineManager.ForgeTotalTime);

        ForgeSaveGameData.ForgeCompleteTimeStamp = t_completeTime.ToString();

        IsComplete = false;

        RefreshCountDown();
    }

    #endregion

    #region invoke method

    /// <summary>
    /// When the countdown reaches zero it stops itself and signals that the reward can be received.
    /// The delegate still receives the last value, which is below zero if the start had a fraction
    /// of a second.
    /// </summary>
    private void CountDownInvoke()
    {
        t_countDown = t_countDown.Subtract(t_subTime);

        if (t_countDown.TotalSeconds <= 0)
        {
            IsComplete = true;

            CancelInvoke("CountDownInvoke");

            MainNotificationDelegate?.Invoke(ForgeMainBtnCtrl.ForgeNotificationState.Receive);
        }
        CountDownDelegate?.Invoke(t_countDown);
    }

    #endregion

    /// <summary>
    /// Shown only when the video switch is on and the saved round counter has reached the
    /// configured threshold.
    /// </summary>
    public bool ShowVideoButton()
    {
        if(!Yodo1OnlineManager.ForgeVideoAdvertSwitch)
        {
            return false;
        }

        if (ForgeSaveGameData.ForgeShowVideoButtonRound >= Yodo1OnlineManager.ForgeShowVideoButtonRound)
        {
            return true;
        }
        return false;
    }
}
