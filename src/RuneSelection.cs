/*
 * Drives a popup for choosing which owned rune goes into one equipped-rune slot. The selected rune
 * is shown beside the rune already in that slot, and the player can equip, unequip or sell it.
 * OnEnable rebuilds the list and picks a starting rune. RuneSelected then fills the selected panel
 * and chooses between the equip and unequip buttons. Selling runs TrySell, then a confirm popup,
 * then StartSell, then SellSucceeded or SellFailed, and the sell fields carry the item across
 * those callbacks. selectedRuneIndex indexes RuneManager.ownedRunes and listItems alike, so the
 * two must stay in the same order.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// RefreshList fetches this component with GetComponent, and the attribute makes Unity add it so
/// that lookup finds it.
/// </summary>
[RequireComponent(typeof(ShrinkScrollEdgeItems))]
public class RuneSelection : PopupItemSelection
{
    [SerializeField] private UnityEngine.UI.Text maxRunesText;
    [SerializeField] private Text currentRunesText;
    [SerializeField] private GameObject runeChangeAmountPrefab;
    [Header("Selected Rune")]
    [SerializeField] private GameObject selectedRuneText;
    [SerializeField] private GameObject selectedRuneGroup;
    [SerializeField] private Text selectedRuneName;
    [SerializeField] private Text selectedRuneType;
    [SerializeField] private Transform selectedRune3DUIParent;
    [SerializeField] private Transform selectedRuneChangeAmountParent;
    /// <summary>
    /// Each graphic here is tinted with the selected rune's rarity colour from GetRarityColour
    /// whenever a rune is selected.
    /// </summary>
    [SerializeField] private UnityEngine.UI.MaskableGraphic[] selectedRuneRarityColours;
    [Header("Current Equipped Rune")]
    [SerializeField] private GameObject equippedRuneText;
    [SerializeField] private GameObject equippedRuneGroup;
    [SerializeField] private Text equippedRuneName;
    [SerializeField] private Text equippedRuneType;
    [SerializeField] private Transform equippedRune3DUIParent;
    [SerializeField] private Transform equippedRuneChangeAmountParent;
    [SerializeField] private UnityEngine.UI.MaskableGraphic[] equippedRuneRarityColours;
    [Header("Equip Button")]
    [SerializeField] private Button equipRuneButton;
    [SerializeField] private Animator equipButtonAnimator;
    [SerializeField] private CanvasGroup equipButtonCanvasGroup;
    [SerializeField] private GameObject unequipRuneButton;
    [Header("Sell Button")]
    [SerializeField] private Text selectedRuneSellPrice;
    [SerializeField] private Button sellRuneButton;
    [SerializeField] private Animator sellButtonAnimator;
    [SerializeField] private CanvasGroup sellButtonCanvasGroup;
    [Header("Colour")]
    [SerializeField] private Color commonFieldColour;
    [SerializeField] private Color rareFieldColour;
    [SerializeField] private Color legendaryFieldColour;
    [SerializeField] private Color mythicFieldColour;

	/// <summary>
	/// Index into RuneManager.equippedRunes, set by SetRuneSlotToUse; it stays 0 until that is
	/// called, and OnEnable, equip, unequip and sell all act on it.
	/// </summary>
	private int runeSlotToUse;
    /// <summary>
    /// Set by EquipRune and cleared in OnDisable, so RuneMenu is told about the newly equipped slot
    /// once per opening of the popup.
    /// </summary>
    private bool runeEquippedThisSelect;

	private ShrinkScrollEdgeItems shrinkScrollEdgeItems;

    /// <summary>
    /// Points at whichever RuneSelection was enabled most recently, because OnEnable assigns it.
    /// </summary>
    public static RuneSelection instance;

    /// <summary>
    /// -1 means no rune is selected; otherwise it indexes both RuneManager.ownedRunes and
    /// listItems.
    /// </summary>
    internal int selectedRuneIndex = -1;
    
    /// <summary>
    /// These hold the item being sold from TrySell until StartSell runs from the popup, because
    /// StartSell takes no parameters.
    /// </summary>
    private string sellPlayfabId;
    private CurrencyTypes sellCurrency;
    private string sellName;
    private int sellCost;

    public void OnEnable()
    {
        instance = this;
        selectedRune3DUIParent.gameObject.SetActive(true);
        equippedRune3DUIParent.gameObject.SetActive(true);

        // The list length is the number of rune definitions, not the owned count, matching the max
        // and current counters set just below.
        RefreshList(dalratra.Singleton<RuneStats>.Instance.allRunes.Count, MenuManager.instance.upgradesScreen.runesTabNotiIcon);

        maxRunesText.text = dalratra.Singleton<RuneStats>.Instance.allRunes.Count.ToString();
        currentRunesText.text = RuneManager.ownedRunes.Count.ToString();
        RuneMenu.instance.SetRuneImagesEnabled(false);
        // Destroy only takes effect at the end of the frame, so childCount stays fixed during the
        // loop and every child gets visited.
        for(int i = 0; i < selectedRuneChangeAmountParent.childCount; i++)
        {
            Destroy(selectedRuneChangeAmountParent.GetChild(i).gameObject);
        }

        // The starting selection goes first to the rune in this slot, then to the first equipped
        // rune found in slot order, then to owned rune 0, and otherwise to none. For example, if
        // this slot is empty and slot 2 holds an owned rune, that rune is selected.
        bool runeSelected = false;

        // An empty string marks an empty slot.
        if (RuneManager.equippedRunes[runeSlotToUse] != "")
        {
            string runeInstanceId = RuneManager.equippedRunes[runeSlotToUse];
            for (int i = 0; i < RuneManager.ownedRunes.Count; i++)
            {
                if (RuneManager.ownedRunes[i].instanceId == runeInstanceId)
                {
                    RuneSelected(i);
                    runeSelected = true;
                    break;
                }
            }
        }

        if (!runeSelected)
        {
            for (int i = 0; i < RuneManager.equippedRunes.Length; i++)
            {
                string runeInstanceId = RuneManager.equippedRunes[i];
                if (runeInstanceId != "")
                {
                    for (int j = 0; j < RuneManager.ownedRunes.Count; j++)
                    {
                        if (RuneManager.ownedRunes[j].instanceId == runeInstanceId)
                        {
                            RuneSelected(j);
                            runeSelected = true;
                            break;
                        }
                    }
                    if (runeSelected)
                    {
                        break;
                    }
                }
            }
        }

        if (!runeSelected && RuneManager.ownedRunes.Count > 0)
        {
            runeSelected = true;
            RuneSelected(0);
        }
               
        // Reached only when no runes are owned; RuneSelected(-1) hides the selected panel and
        // disables the buttons.
        if (!runeSelected)
        {
            RuneSelected(-1);
        }
    }

    public void OnStartDisable()
	{
		selectedRune3DUIParent.gameObject.SetActive(false);
		equippedRune3DUIParent.gameObject.SetActive(false);
		// listItems is null if the list has never been built, so only the two panel parents are
		// hidden in that case.
		if (listItems != null)
		{
            for (int i = 0; i < listItems.Length; i++)
            {
                (listItems[i] as RuneListItem).rune3DUIParent.gameObject.SetActive(false);
            }
		}
	}

    public void OnDisable()
    {
        RuneMenu.instance.SetRuneImagesEnabled(true);

        // When a rune was equipped during this opening, the slot is handed over as
        // newlyEquippedRuneIndex before the images refresh.
        if (runeEquippedThisSelect)
        {
            runeEquippedThisSelect = false;
            RuneMenu.instance.newlyEquippedRuneIndex = runeSlotToUse;
            RuneMenu.instance.UpdateRuneImages();          
           
        }
    }

    public override void RefreshList(int a_listLength, NotiIconWithChildren a_parentNotiIcon)
    {
        base.RefreshList(a_listLength, a_parentNotiIcon);

        if (shrinkScrollEdgeItems == null)
        {
            shrinkScrollEdgeItems = gameObject.GetComponent<ShrinkScrollEdgeItems>();
        }
        // Initialize runs after every rebuild so the edge-shrink effect picks up the newly created
        // list items.
        shrinkScrollEdgeItems.Initialize();
    }

	public void SetRuneSlotToUse(int a_runeSlot)
	{
		runeSlotToUse = a_runeSlot;
        // With an empty slot there is nothing to compare against, so the equipped group and the
        // selected-rune label are both hidden.
        if (RuneManager.equippedRunes[runeSlotToUse] == "")
        {
            equippedRuneGroup.SetActive(false);
            selectedRuneText.SetActive(false);
        }
        else
        {
            equippedRuneGroup.SetActive(true);
            selectedRuneText.SetActive(true);

            Rune rune = RuneManager.ownedRunesByInstanceId[RuneManager.equippedRunes[runeSlotToUse]];
            equippedRuneName.text = rune.name;

            equippedRuneType.text = rune.description;

            // Old rune art is removed before the new art is instantiated; otherwise the models
            // would pile up on each call.
            Helpers.RemoveAllChildren(equippedRune3DUIParent);
            Instantiate(Global.settings.runePrefab, equippedRune3DUIParent).GetComponent<RuneArt>().UpdateArt(rune.rarity, rune.colourType, rune.runeListIndex);

            for (int i = 0; i < equippedRuneRarityColours.Length; i++)
            {                
                equippedRuneRarityColours[i].color = GetRarityColour(rune.rarity);
            }
            RuneSkillDescription.AddListOfRuneSkillDescriptions(runeChangeAmountPrefab, equippedRuneChangeAmountParent, rune.damageMult, rune.healthMult, rune.moveSpeedMult, rune.attackSpeedMult, rune.magnetMult);
        }
	}

	public void RuneSelected(int a_runeIndex)
	{
		int prevIndex = selectedRuneIndex;
		selectedRuneIndex = a_runeIndex;

		// The bounds check matters after a sale, when the previous index can point past the
		// shortened ownedRunes.
		if (prevIndex >= 0 && prevIndex < RuneManager.ownedRunes.Count)
		{
			listItems[prevIndex].RefreshSelected();
		}

        // This range check also catches -1, the value used for "nothing selected".
        if (a_runeIndex < 0 || a_runeIndex >= RuneManager.ownedRunes.Count)
        {
            selectedRuneGroup.SetActive(false);
            equippedRuneText.SetActive(false);
            SetEquipOrUnequip(true);
            SetButtonsEnabled(false);
            return;
        }
		selectedRuneGroup.SetActive(true);
		equippedRuneText.SetActive(true);

        SetButtonsEnabled(true);
        
        listItems[a_runeIndex].RefreshSelected();
        listItems[a_runeIndex].notiIcon.ButtonPressed();
        
        Rune rune = RuneManager.ownedRunes[a_runeIndex].rune;

        selectedRuneName.text = rune.name;
        selectedRuneType.text = rune.description;

        Helpers.RemoveAllChildren(selectedRune3DUIParent);
        Instantiate(Global.settings.runePrefab, selectedRune3DUIParent).GetComponent<RuneArt>().UpdateArt(rune.rarity, rune.colourType, rune.runeListIndex);

        selectedRuneSellPrice.text = rune.sellPrice.ToString();

        // Unequip shows only when the selected rune sits in this popup's slot. For example, if
        // rune X is in slot 1 and slot 0 is being edited, selecting X still shows Equip.
        if (RuneManager.IsOwnedRuneAtIndexEquipped(selectedRuneIndex))
        {
            if (RuneManager.equippedRunes[runeSlotToUse] == RuneManager.ownedRunes[selectedRuneIndex].instanceId)
            {
                SetEquipOrUnequip(false);
            }
            else
            {
                SetEquipOrUnequip(true);
            }
        }
        else
        {
            SetEquipOrUnequip(true);
        }

        for (int i = 0; i < selectedRuneRarityColours.Length; i++)
        {                     
            selectedRuneRarityColours[i].color = GetRarityColour(rune.rarity);
        }

        RuneSkillDescription.AddListOfRuneSkillDescriptions(runeChangeAmountPrefab, selectedRuneChangeAmountParent, rune.damageMult, rune.healthMult, rune.moveSpeedMult, rune.attackSpeedMult, rune.magnetMult);
    }

    private void SetEquipOrUnequip(bool a_equip)
    {
        equipRuneButton.gameObject.SetActive(a_equip);
        unequipRuneButton.SetActive(!a_equip);
    }

    public void SetButtonsEnabled(bool a_enabled)
    {
        equipButtonAnimator.enabled = a_enabled;
        equipRuneButton.interactable = a_enabled;
        // Disabled buttons fade to the alpha in the global settings, and the sell price is blanked
        // so no stale price remains visible.
        equipButtonCanvasGroup.alpha = a_enabled ? 1 : Global.settings.disabledButtonAlpha;

        sellButtonAnimator.enabled = a_enabled;
        sellRuneButton.interactable = a_enabled;
        sellButtonCanvasGroup.alpha = a_enabled ? 1 : Global.settings.disabledButtonAlpha;
        if (!a_enabled)
        {
            selectedRuneSellPrice.text = "";
        }
    }

	public void EquipRune()
	{
		// No range check is done here, so this relies on the equip button being non-interactable
		// while selectedRuneIndex is -1.
		RuneManager.EquipRune(runeSlotToUse, RuneManager.ownedRunes[selectedRuneIndex].instanceId);
		AudioController.Play("UI_Rune_Spawn");
        runeEquippedThisSelect = true;
	}

	public void UnequipRune()
	{
		RuneManager.UnequipRune(runeSlotToUse);
        // Unequipping refreshes RuneMenu right away, while equipping defers its refresh until
        // OnDisable.
        RuneMenu.instance.UpdateRuneImages();
		AudioController.Play("UI_Select");
	}

	public Color GetRarityColour(ItemRarities a_rarity)
	{
		switch(a_rarity)
		{
			case ItemRarities.Common:
				return commonFieldColour;
			case ItemRarities.Rare:
				return rareFieldColour;
			case ItemRarities.Legendary:
				return legendaryFieldColour;
			case ItemRarities.Mythic:
				return mythicFieldColour;
			// Any rarity without a mapped colour falls back to white.
			default:
				return Color.white;
		}
	}

    public void SellSelectedRune()
    {
        // With nothing selected there is no rune to sell, so the method returns before touching
        // ownedRunes.
        if (selectedRuneIndex < 0)
        {
            return;
        }

        //sets the runes to not appear with their "EQUIPPED" banner.
        for (int i = 0; i < listItems.Length; i++)
        {
            (listItems[i] as RuneListItem).equippedHierarchy.SetActive(false);
        }

        RuneManager.RuneInstance runeInstance = RuneManager.ownedRunes[selectedRuneIndex];
        string gemColourString = ColorUtility.ToHtmlStringRGBA(Global.settings.textColorGem);
        // The colours become RGBA hex for the rich-text color tags in the message; the price shown
        // comes from selectedRuneSellPrice, which RuneSelected set from the same sellPrice.
        string rarityColourString = ColorUtility.ToHtmlStringRGBA(Global.GetRarityColour(runeInstance.rune.rarity));

        TrySell(runeInstance.instanceId, CurrencyTypes.Gems, runeInstance.rune.sellPrice, "SELL RUNE?", "ARE YOU SURE YOU WANT TO SELL YOUR <color=#" + rarityColourString + ">" + runeInstance.rune.name + "</color> FOR <color=#" + gemColourString + ">" + selectedRuneSellPrice.text + " GEMS</color>?");
    }

    public void SellPopupRemoved()
    {
        // Turns the EQUIPPED banner back on for each owned rune whose instanceId matches any
        // equipped slot, undoing the hiding in SellSelectedRune.
        for (int i = 0; i < RuneManager.equippedRunes.Length; i++)
        {
            for (int j = 0; j < RuneManager.ownedRunes.Count; j++)
            {
                if (RuneManager.ownedRunes[j].instanceId == RuneManager.equippedRunes[i])
                {
                    (listItems[j] as RuneListItem).equippedHierarchy.SetActive(true);
                }
            }
        }
    }

    protected void TrySell(string a_purchaseInstanceId, CurrencyTypes a_currency, int a_cost, string a_popupTitle, string a_popupMessage)
    {
        sellPlayfabId = a_purchaseInstanceId;
        sellCurrency = a_currency;
        sellCost = a_cost;

        // StartSell and SellPopupRemoved are the popup's two callbacks; the second restores the
        // banners hidden before the popup opened.
        PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo(a_popupTitle, null, a_popupMessage, "YES", PopupWindowContainer.PopupIDs.Default, StartSell, SellPopupRemoved);
        MenuManager.instance.popupController.PopupOrQueue(popupInfo, true);

        AudioController.Play("UI_Select");
    }

    private void StartSell()
    {
        // Uses the values TrySell stored, not the current selection.
        SaveGameInventory.Instance.SellInventoryItem(sellCurrency, sellCost, sellPlayfabId, SellSucceeded, SellFailed);
    }

    protected virtual void SellSucceeded()
    {
        // This check must run before OnRuneSold, because after the removal selectedRuneIndex
        // points at a different rune.
        if (RuneManager.equippedRunes[runeSlotToUse] == RuneManager.ownedRunes[selectedRuneIndex].instanceId)
        {
            equippedRuneGroup.SetActive(false);
        }

        RuneManager.OnRuneSold(selectedRuneIndex);
        AudioController.Play("UI_Rune_Sell");

        // Keeps the index in range after the removal. For example, selling index 2 of 3 leaves a
        // count of 2, so the index becomes 1; selling the only rune turns 0 into -1.
        if (selectedRuneIndex >= RuneManager.ownedRunes.Count)
        {
            selectedRuneIndex--;
        }

        // Mathf.Max keeps the loop from starting at -1. Items from the sold position onward are
        // repopulated because later entries shift down by one.
        for (int i = Mathf.Max(selectedRuneIndex, 0); i < listItems.Length; i++)
        {
            listItems[i].Populate(i, MenuManager.instance.upgradesScreen.runesTabNotiIcon);
        }

        RefreshList(dalratra.Singleton<RuneStats>.Instance.allRunes.Count, MenuManager.instance.upgradesScreen.runesTabNotiIcon);
        // With -1 this hides the selected panel and disables the buttons.
        RuneSelected(selectedRuneIndex);
        RuneMenu.instance.UpdateRuneImages();

        currentRunesText.text = RuneManager.ownedRunes.Count.ToString();
        SellPopupRemoved();
    }

    private void SellFailed()
    {
        // Confirming this popup calls SellPopupRemoved, which restores the EQUIPPED banners after
        // a failed sale.
        PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo("SELL FAILED!", null, "THERE WAS A PROBLEM SELLING YOUR RUNE.", "OK", PopupWindowContainer.PopupIDs.SingleOption, SellPopupRemoved, null);
        MenuManager.instance.popupController.PopupOrQueue(popupInfo, true);
    }
}
