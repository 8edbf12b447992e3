using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "You obtained" panel: a chest with gems and coins, or one or two items. The isFor* flag names the
/// screen that opened it, and Close hands control back to that screen.
/// </summary>
public class ChestObtainedScreen : MonoBehaviour
{
    public bool isGameReward;
    public bool isForMysteriousGift;
    public bool isForRewardTask;
    public bool isForActivityTask;
    public bool isForge;

    /// <summary>
    /// Indexed by ChestTypes.
    /// </summary>
    [SerializeField] private GameObject[] chestGroups;
    [SerializeField] private GameObject gemsGroup;
    [SerializeField] private Text gemsAmountText;
    [SerializeField] private GameObject coinsGroup;
    [SerializeField] private Text coinsAmountText;
    [SerializeField] private GameObject[] itemGroups;
    [SerializeField] private Text[] itemNameTexts;

    public void InitPanel()
    {
        for (int i = 0; i < chestGroups.Length; i++)
        {
            chestGroups[i].SetActive(false);
        }
        for (int i = 0; i < itemGroups.Length; i++)
        {
            itemGroups[i].SetActive(false);
        }
        gemsGroup.SetActive(false);
        coinsGroup.SetActive(false);
    }

    /// <summary>
    /// A zero amount hides its group.
    /// </summary>
    public void Populate(int a_gems, int a_coins, ChestTypes a_chestType)
    {
        chestGroups[(int)a_chestType].SetActive(true);
        gemsGroup.SetActive(a_gems > 0);
        gemsAmountText.text = a_gems.ToString();
        coinsGroup.SetActive(a_coins > 0);
        coinsAmountText.text = a_coins.ToString();
    }

    /// <summary>
    /// Shop item ids; an empty entry leaves its slot hidden.
    /// </summary>
    public void Populate(string[] a_itemIds)
    {
        for (int i = 0; i < a_itemIds.Length && i < itemGroups.Length; i++)
        {
            if (string.IsNullOrEmpty(a_itemIds[i]))
            {
                continue;
            }
            itemGroups[i].SetActive(true);
            itemNameTexts[i].text = GUIUtils.GetTermTranslation(a_itemIds[i] + "_DISPLAYNAME");
        }
    }

    /// <summary>
    /// The close button. Without a flag the panel is the level-up chest of the end-of-round screen
    /// or the chest screen's obtained view, whichever is showing.
    /// </summary>
    public void Close()
    {
        if (isForActivityTask)
        {
            ActivityTaskUI.Instance.CloseRewardPanel();
        }
        else if (isForge)
        {
            ForgePanel.Instance.CloseRewardPanel();
        }
        else if (isForRewardTask)
        {
            RewardTaskPanel.Instance.OnDailyRewardClose();
        }
        else if (isForMysteriousGift)
        {
            MysteriousGiftPanel.Instance.OnRewardButtonDelegate();
        }
        else if (isGameReward)
        {
            GameEndedPopup.instance.GendChestReward();
        }
        else if (ChestRewardScreen.instance && ChestRewardScreen.instance.gameObject.activeInHierarchy)
        {
            ChestRewardScreen.instance.ObtainedScreenDelegate();
        }
        else
        {
            GameEndedPopup.instance.ContinueFromLevelUpChestPanel();
        }
    }
}
