/*
 * Sets up the KTPlay integration: it logs in with the device id and pauses and resumes music
 * around the KTPlay view. It mirrors the new-activity flag into hasNewMsg and grants dispatched
 * rewards to the inventory and player profile. CreateInstance builds the single instance once but
 * runs Init on every call, which logs in and registers each delegate again.
 */
using UnityEngine;
using dalratra;

public class KTManager
{
    public static int TryShowInterstitialNotificationCount = 0;
    private static KTManager Instance;
    public static bool hasNewMsg = false;

    public static void CreateInstance()
    {
        if (Instance == null)
        {
            Instance = new KTManager();
        }
        Instance.Init();
    }

    private void Init()
    {
        // The login callback ignores both the user and the error.
        KTAccountManager.LoginWithGameUser(Yodo1U3dUtils.getDeviceId(), (user, error) => {
        });

        KTPlay.SetViewDidAppearDelegate(delegate ()
        {
            // Each view callback acts only when isMuted() reports false and leaves music alone
            // otherwise.
            if (!MusicManager.instance.isMuted())
            {
                MusicManager.instance.MuteMusic();
            }
        });

        KTPlay.SetViewDidDisappearDelegate(delegate ()
        {
            if (!MusicManager.instance.isMuted())
            {
                MusicManager.instance.PlayMusic();
            }
        });

        KTPlay.SetActivityStatusChangedDelegate((hasNewActivities) =>
        {
            hasNewMsg = hasNewActivities;
        });

        KTPlay.SetDidDispatchRewardsDelegate((reward) =>
        {
            //得到要奖励的物品列表
            long num = 0;
            // Each item's long value is cast to int before use; type ids not listed below are
            // ignored.
            for (int i = 0; i < reward.items.Count; ++i)
            {
                KTPlayRewardsItem item = (KTPlayRewardsItem)reward.items[i];
                num = item.value;
                //switch the reward type id 
                //可以根据奖品的itemTypeId 进行直接设置或增加账户相关的金额
                switch (item.typeId)
                {
                    case "coins":
                        SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Coins, (int)num, true);
                        break;
                    case "gems":
                        SaveGameInventory.Instance.AddCurrency(CurrencyTypes.Gems, (int)num, true);
                        break;
                    // Ignores the item value and unlocks all equipment.
                    case "unLock_equip":
                        DebugMenuButtons.UnLockAllEquip();
                        break;
                    case "rarechests":
                        SaveGameInventory.Instance.AddCurrency(CurrencyTypes.RareChests, (int)num, true);
                        break;
                    case "legendarychests":
                        SaveGameInventory.Instance.AddCurrency(CurrencyTypes.LegendaryChests, (int)num, true);
                        break;
                    case "epicchests":
                        SaveGameInventory.Instance.AddCurrency(CurrencyTypes.EpicChests, (int)num, true);
                        break;
                    case "commonchests":
                        SaveGameInventory.Instance.AddCurrency(CurrencyTypes.CommonChests, (int)num, true);
                        break;
                    // Sets the level to the reward value rather than adding to it.
                    case "level":
                        PlayerProfile.SetStat(PlayerProfileStats.Level, (int)num);
                        break;
                }
            }
        });
    }
}
