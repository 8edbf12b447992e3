/*
 * Runs the loadout screen where the player browses cosmetic items by category, previews them on
 * the menu characters and equips the unlocked ones. Start reads the saved choices into the
 * equipped* index fields, builds the list for currentType and dresses the previews.
 * SelectEquipmentType switches category by resetting the preview and rebuilding the list.
 * ItemSelected moves the preview through the previewed* fields, and for unlocked items also moves
 * the equipped* fields and writes the choice to PlayfabPrefs. Every index is a position in the
 * matching Global.settings array, or in PackItemStats.packStatsShop for packs. List entry i is
 * spawned from array entry i, so the same index addresses both.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Collections;
using dalratra;

public class SelectionMenuEquipment : SelectionMenu {

	/// <summary>
	/// The declaration order fixes each value's integer, and that integer is used as a tab index:
	/// OnEnable and SelectEquipmentType match it against tabButtonAnimators, and RandomizeCharacter
	/// casts 0..Count-1 back to the enum. The names are also used as item-id prefixes in
	/// GetTypeFromPlayFabItemId and RandomizeCharacter, so reordering or renaming changes both
	/// behaviours.
	/// </summary>
	public enum EquipmentTypes {
		PACK,
		WEAPON,
		COLOR,
		HAT,
		FACE,
		TAIL,
		PODIUM
	}

	/// <summary>
	/// Maps a category to true when its preview should be drawn as a silhouette. COLOR swaps the
	/// whole body material in RefreshBlobColour, and the other slots silhouette their spawned art
	/// in RefreshBlobEquipment. ResetBlobToEquippedItems empties it.
	/// </summary>
	private Dictionary<EquipmentTypes, bool> hiddenItems = new Dictionary<EquipmentTypes, bool>();

	#region REQUIRED_HIERARCHY

	[Header("Hierarchy - Required")]
	[SerializeField] private Transform itemsList = null;
	/// <summary>
	/// Each instance must carry a MenuElementEquipment component, because PopulateItemsList uses
	/// the GetComponent result without a check.
	/// </summary>
	[SerializeField] private GameObject equipmentListItemPrefab = null;
	[SerializeField] private Text selectedTypeText = null;
	[SerializeField] private Text unlockedNumberOfTypeText = null;
	[SerializeField] private Text totalNumberOfTypeText = null;
	/// <summary>
	/// Scrolls the list so that the tutorial's target entry is centred in
	/// DelayedEquipFTUEOnCorrectCategoryDisplayed.
	/// </summary>
	[SerializeField] private ScrollRectEnsureVisible itemCenter = null;

	#endregion

	#region OPTIONAL_HIERARCHY
	/// <summary>
	/// Start checks these for null, and ItemSelected checks buyButton. SelectEquipmentType,
	/// ItemSelected and RandomizeCharacter call showChestButton and podiumLockedHierarchy directly,
	/// and RandomizeCharacter calls buyButton directly, so those paths need them assigned.
	/// </summary>
	[Header("Hierarchy - Optional")]
	[SerializeField] private Button buyButton = null;
	[SerializeField] private CanvasGroup buyButtonCanvasGroup = null;
	[SerializeField] private Text buyButtonCostText = null;

	[SerializeField] private Image buyButtonCostIcon = null;
	[SerializeField] private Sprite gemSprite = null;
	[SerializeField] private Sprite coinSprite = null;

	/// <summary>
	/// Element i belongs to the tab whose EquipmentTypes value is i: PACK is 0, WEAPON is 1, and so
	/// on.
	/// </summary>
	[SerializeField] private Animator[] tabButtonAnimators = null;

	[SerializeField] private Button shareButton = null;

	[SerializeField] private GameObject podiumLockedHierarchy = null;

	[SerializeField] private Button showChestButton = null;

	#endregion

	#region NOTIFICATION_ICONS

	/// <summary>
	/// Start links six of these, all except podiums, to the loadout icon on the scroll navigation.
	/// UpdateNotificationIcons refreshes all seven.
	/// </summary>
	[Header("Notification Icons")]
	[SerializeField] private NotiIconWithChildren notiIconPacks;
	[SerializeField] private NotiIconWithChildren notiIconColors;
	[SerializeField] private NotiIconWithChildren notiIconWeapons;
	[SerializeField] private NotiIconWithChildren notiIconHats;
	[SerializeField] private NotiIconWithChildren notiIconFaces;
	[SerializeField] private NotiIconWithChildren notiIconTails;
	[SerializeField] private NotiIconWithChildren notiIconPodiums;

	#endregion

	#region SILHOUETTING

	[Header("Silhouetting")]
	[SerializeField] private Material silhouetteMaterial = null;
	[SerializeField] private Material outerGelSilhouetteMaterial = null;

	#endregion

	#region FTUE

	[Header("FTUE")]
	public GameObject equipFTUE;
	public GameObject faceFTUE;
	public GameObject hatFTUE;
	public GameObject tailFTUE;
	public GameObject weaponFTUE;
	public GameObject packFTUE;
	public GameObject selectPlayModeFTUE;

	[SerializeField]
	private int equipDialogueIndex = 0;

	[SerializeField]
	private FollowObjectOnY equipFTUEArrowFollow;

	#endregion

	/// <summary>
	/// Until a tab is chosen this is the enum default, value 0, which is PACK. So Start builds the
	/// pack list first.
	/// </summary>
	private EquipmentTypes currentType;

	private List<MenuElementEquipment> spawnedEquipmentListItems = new List<MenuElementEquipment>();

	/// <summary>
	/// These are array indices, not ids. The equipped* fields mirror what is saved in PlayfabPrefs,
	/// and the previewed* fields hold what the preview shows before anything is committed. Colour
	/// has no preview field because ItemSelected applies a colour preview straight through
	/// RefreshBlobColour.
	/// </summary>
	private int equippedColor;
	private int equippedWeapon;
	private int previewedWeapon;
	private int equippedHat;
	private int previewedHat;
	private int equippedFace;
	private int previewedFace;
	private int equippedTail;
	private int previewedTail;
	private int equippedPodium;
	private int previewedPodium;
	private int equippedPack;
	private int previewedPack;

	/// <summary>
	/// Index into spawnedEquipmentListItems of the highlighted entry. PopulateItemsList resets it
	/// to the equipped index of the current category.
	/// </summary>
	private int selectedItem;

	/// <summary>
	/// ItemSelected sets this to true each time it commits an unlocked item. Nothing in this class
	/// sets it back to false.
	/// </summary>
	public static bool recreatePlayer;

	/// <summary>
	/// Awake assigns it, so it refers to the most recently awakened instance.
	/// </summary>
	public static SelectionMenuEquipment Instance;

	/// <summary>
	/// ShowChestButtonDown sets this flag and fromeShopChestType just before it triggers the panel
	/// transition.
	/// </summary>
	public bool isFromShop;

	public GameObject FxContent;
    public ChestTypes fromeShopChestType=ChestTypes.Legendary;
	/// <summary>
	/// The podium spawned by ChangePodiumByTask. It is kept so the next call can destroy it before
	/// spawning a replacement.
	/// </summary>
	private GameObject newPodium;

	/// <summary>
	/// The item the equip tutorial points at. While it is non-null, ItemSelected ignores taps on
	/// any other entry.
	/// </summary>
	private ShopItemInfo itemToSelect;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Loads the saved choices, builds the first list and preview, then hides the optional buttons
	/// and the menu itself. The menu therefore starts closed even though its Awake and Start have
	/// already run.
	/// </summary>
	void Start()
	{
		notiIconColors.Init(MenuManager.instance.scrollNav.notiIconLoadout);
		notiIconWeapons.Init(MenuManager.instance.scrollNav.notiIconLoadout);
		notiIconHats.Init(MenuManager.instance.scrollNav.notiIconLoadout);
		notiIconFaces.Init(MenuManager.instance.scrollNav.notiIconLoadout);
		notiIconTails.Init(MenuManager.instance.scrollNav.notiIconLoadout);
		notiIconPacks.Init(MenuManager.instance.scrollNav.notiIconLoadout);

		// Each saved id string is turned into an array index by Global.GetIndexOfItemWithId.
		equippedColor = Global.GetIndexOfItemWithId(EquipmentTypes.COLOR, PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.colourChoice));
		equippedWeapon = Global.GetIndexOfItemWithId(EquipmentTypes.WEAPON, PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.weaponChoice));
		equippedHat = Global.GetIndexOfItemWithId(EquipmentTypes.HAT, PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.hatChoice));
		equippedFace = Global.GetIndexOfItemWithId(EquipmentTypes.FACE, PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.faceChoice));
		equippedTail = Global.GetIndexOfItemWithId(EquipmentTypes.TAIL, PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.tailChoice));
		equippedPodium = Global.GetIndexOfItemWithId(EquipmentTypes.PODIUM, PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.podiumChoice));
		// This runs after the individual reads, so a pack that names a hat, face or tail replaces
		// the separately saved choice for that slot.
		SetEquippedPack(PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.packChoice));

		// PopulateItemsList must come after the index reads above, because it indexes
		// spawnedEquipmentListItems with the equipped index of currentType.
		PopulateItemsList();
		ResetBlobToEquippedItems();
		if(buyButton != null) buyButton.gameObject.SetActive(false);
		if(shareButton != null) shareButton.gameObject.SetActive(false);
		if(podiumLockedHierarchy != null) podiumLockedHierarchy.SetActive(false);
		if(showChestButton != null) showChestButton.gameObject.SetActive(false);
		gameObject.SetActive(false);
		FxContent.SetActive (false);
	}

	/// <summary>
	/// Restarts the tab animations each time the menu is shown, marking the tab for currentType as
	/// pressed and all others as normal.
	/// </summary>
	void OnEnable()
	{
		for(int a = 0; a < tabButtonAnimators.Length; a++)
		{
			if(a == (int)currentType)
			{
				tabButtonAnimators[a].SetTrigger("Pressed");
			}
			else
			{
				tabButtonAnimators[a].SetTrigger("Normal");
			}
		}
	}

	/// <summary>
	/// Discards every unequipped preview: hidden slots are cleared, each previewed index is copied
	/// from its equipped index, and both colour and equipment are redrawn. SelectEquipmentType
	/// calls this first, so a preview from one tab never carries over to another.
	/// </summary>
	public void ResetBlobToEquippedItems()
	{
		hiddenItems.Clear();
		previewedWeapon = equippedWeapon;
		previewedHat = equippedHat;
		previewedFace = equippedFace;
		previewedTail = equippedTail;
		previewedPodium = equippedPodium;
		previewedPack = equippedPack;
		RefreshBlobColour(equippedColor);
		RefreshBlobEquipment(equippedWeapon, equippedHat, equippedFace, equippedTail);
	}

	/// <summary>
	/// Loops over playerPreviews.Length but indexes playerArt, so playerArt needs at least that
	/// many entries. a_index is an index into Global.settings.colours.
	/// </summary>
	private void RefreshBlobColour(int a_index)
	{
		for(int i = 0; i < MenuManager.instance.playerPreviews.Length; i++)
		{
			if(hiddenItems.ContainsKey(EquipmentTypes.COLOR) && hiddenItems[EquipmentTypes.COLOR])
			{
				MenuManager.instance.playerArt[i].SwapMaterial(silhouetteMaterial, outerGelSilhouetteMaterial);
			}
			else
			{
				UnlockableColour colour = Global.settings.colours[a_index];
				MenuManager.instance.playerArt[i].SwapMaterial(colour.innerMaterial, colour.outerMaterial);
			}
		}
	}

	/// <summary>
	/// Replaces the podium under the first podium preview with the featsPodiums prefab whose id
	/// equals type. When no id matches, GetPodiumPrefab logs an error and returns null, and the
	/// prefab.prefab access then throws.
	/// </summary>
	private void ChangePodiumByTask(string type)
	{
		if(newPodium != null)
		{
			// Destroy takes effect at the end of the frame. RemoveAllChildren below clears
			// whatever else sits under the parent.
			Destroy(newPodium);
		}
		UnlockablePrefab prefab = GetPodiumPrefab(type, Global.settings.featsPodiums);
		Transform parent= MenuManager.instance.playerPodiumPreviews[0];
		// remove current podiums
		Helpers.RemoveAllChildren(parent);

		newPodium = Instantiate(prefab.prefab, parent);
		// Puts every child of the new podium on the parent's layer, so it renders together with
		// the existing preview objects.
		Helpers.SetLayerRecursively(newPodium, parent.gameObject.layer);
	}
		
	/// <summary>
	/// Linear search that returns the first entry whose id equals a_itemId, or null after logging
	/// an error.
	/// </summary>
	private UnlockablePrefab GetPodiumPrefab(string a_itemId, UnlockablePrefabList a_list)
	{

		for(int i = 0; i < a_list.Count; i++)
		{
			UnlockablePrefab item = a_list[i];
			if(item.id == a_itemId)
				return item;
		}

		Debug.LogError("Could not find " + a_itemId + " in GlobalSettings prefab list");

		return null;
	}

	//  show the equipment on the blob at the selection screen
	private void RefreshBlobEquipment(int weaponToDisplay, int hatToDisplay, int faceToDisplay, int tailToDisplay)
	{
		// For each preview character, equips the given indices from the weapon, hat, face and tail
		// arrays, rebuilds the podium, then silhouettes every slot marked in hiddenItems. Because
		// the podium call sits inside the loop, it runs once per preview, always on
		// playerPodiumPreviews[0], and the podium follows SaveGameManager.PlayerFeatType rather
		// than the podium indices.
		for(int i = 0; i < MenuManager.instance.playerPreviews.Length; i++)
		{
			ArtContainer art = MenuManager.instance.playerArt[i];
			art.EquipItems(
				Global.settings.weaponsSingleHanded[weaponToDisplay],
				Global.settings.hats[hatToDisplay],
				Global.settings.faces[faceToDisplay],
				Global.settings.tails[tailToDisplay]);
			ChangePodiumByTask(SaveGameManager.PlayerFeatType);
			// Hide all that we shouldn't see
			foreach(KeyValuePair<EquipmentTypes, bool> hiddenInterface in hiddenItems)
			{
				if(hiddenInterface.Value == false)
					continue;

				// Colour is handled by RefreshBlobColour, which swaps the body materials instead
				// of the slot art.
				if(hiddenInterface.Key == EquipmentTypes.COLOR)
					continue;

				Transform[] locationsToClear = null;
				switch(hiddenInterface.Key)
				{
					case EquipmentTypes.WEAPON:
					{
						// A hidden weapon silhouettes both the weapon art and the spawned left
						// hand.
						locationsToClear = new Transform[]{ art.weaponLocator.weaponArt.transform, art.spawnedLeftHand };
						break;
					}
					case EquipmentTypes.HAT:
					{
						locationsToClear = new Transform[]{ art.spawnedHat };
						break;
					}
					case EquipmentTypes.FACE:
					{
						locationsToClear = new Transform[]{ art.spawnedFace };
						break;
					}
					case EquipmentTypes.TAIL:
					{
						locationsToClear = new Transform[]{ art.spawnedTail };
						break;
					}
				}
				if(locationsToClear != null)
				{
					for(int j = 0; j < locationsToClear.Length; j++)
					{
						// Skips slots with no spawned object, such as an empty left hand.
						if(locationsToClear[j] == null)
							continue;

						// Clear Particles
						ParticleSystem[] particles = locationsToClear[j].GetComponentsInChildren<ParticleSystem>();
						for(int p = 0; p < particles.Length; p++)
						{
							particles[p].gameObject.SetActive(false);
						}

						// Set Silhouette!
						EquipmentArt equipmentArt = locationsToClear[j].GetComponent<EquipmentArt>();
						// For each renderer, the override materials from EquipmentArt are used
						// when it supplies a non-empty array. Otherwise every material slot is
						// replaced with silhouetteMaterial, and the slot count is kept. For
						// example, a renderer with three materials gets three silhouette
						// materials.
						Material[] mats = new Material[0];
						Renderer[] artRenderers = locationsToClear[j].GetComponentsInChildren<Renderer>();
						for(int p = 0; p < artRenderers.Length; p++)
						{
							if(equipmentArt)
							{
								// The bool result is ignored; only whether mats comes back
								// non-empty decides which branch runs.
								equipmentArt.RendererIsWithinOverrides(artRenderers[p], out mats);
							}
							else
							{
								mats = null;
							}
							if( mats != null && mats.Length != 0)
							{
								artRenderers[p].sharedMaterials = mats;
							}
							else
							{
								Material[] matArray = artRenderers[p].sharedMaterials;
								for(int m = 0; m < matArray.Length; m++)
								{
									matArray[m] = silhouetteMaterial;
								}
								// sharedMaterials returns a copy of the array, so the edited array
								// has to be assigned back for the change to apply.
								artRenderers[p].sharedMaterials = matArray;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the list for currentType in three passes over the same switch. The first sets the
	/// count, header and selectedItem; the second spawns one entry per array index; the third marks
	/// the equipped entry and picks the effect preview. Any value outside the enum reaches a
	/// default branch and throws UnityException.
	/// </summary>
	public void PopulateItemsList()
	{
		// Clear previous items
		for(int i = 0; i < itemsList.childCount; i++)
		{
			// Destroy is deferred, so childCount stays the same during this loop. For example,
			// with 5 children, indices 0 through 4 are all destroyed.
			Destroy(itemsList.GetChild(i).gameObject);
		}
		spawnedEquipmentListItems.Clear();

		// Get all items from GlobalSettings that are equipments
		int numItems = 0;
		switch(currentType)
		{
			case EquipmentTypes.COLOR:
			{
				numItems = Global.settings.colours.Length;
				selectedTypeText.text = GUIUtils.GetTermTranslation("Colours");
				selectedItem = equippedColor;
				break;
			}
			case EquipmentTypes.WEAPON:
			{
				numItems = Global.settings.weaponsSingleHanded.Length;
				selectedTypeText.text = GUIUtils.GetTermTranslation("Weapons");
				selectedItem = equippedWeapon;
				break;
			}
			case EquipmentTypes.HAT:
			{
				numItems = Global.settings.hats.Length;
				selectedTypeText.text = "Hats";
				selectedItem = equippedHat;
				break;
			}
			case EquipmentTypes.FACE:
			{
				numItems = Global.settings.faces.Length;
				selectedTypeText.text = "Face Items";
				selectedItem = equippedFace;
				break;
			}
			case EquipmentTypes.TAIL:
			{
				numItems = Global.settings.tails.Length;
				selectedTypeText.text = "Back Items";
				selectedItem = equippedTail;
				break;
			}
			case EquipmentTypes.PODIUM:
			{
				numItems = Global.settings.podiums.Length;
				selectedTypeText.text = "Podium Items";
				selectedItem = equippedPodium;
				break;
			}
			case EquipmentTypes.PACK:
			{
				numItems = PackItemStats.packStatsShop.Length;
				selectedTypeText.text = GUIUtils.GetTermTranslation("Packs");
				selectedItem = equippedPack;
				break;
			}
			default:
			{
				throw new UnityException("Unhandled Equipment Type " + currentType.ToString());
			}
		}
		// Counts inventory items whose ids match the "<TYPE>_" prefix, such as "HAT_". Packs use
		// "Pack_" instead of "PACK_".
		string nameType = "";
		if(currentType.ToString() == "PACK")
		{
			nameType = "Pack";
		}
		else
		{
			nameType = currentType.ToString();
		}

		// The shown count is the match count plus one. For example, 3 matching hats display "4".
		unlockedNumberOfTypeText.text = (SaveGameBase<SaveGameInventory>.Instance.GetTotalMatchingInventoryItems(nameType + "_")+1).ToString();
		totalNumberOfTypeText.text = numItems.ToString();
		// Create an item for each
		for(int i = 0; i < numItems; i++)
		{
			UnlockableBase item = null;
			NotiIconWithChildren menuNotiIcon = null;
			switch(currentType)
			{
				case EquipmentTypes.COLOR:
				{
					item = Global.settings.colours[i];
					menuNotiIcon = notiIconColors;
					break;
				}
				case EquipmentTypes.WEAPON:
				{
					item = Global.settings.weaponsSingleHanded[i];
					menuNotiIcon = notiIconWeapons;
					break;
				}
				case EquipmentTypes.HAT:
				{
					item = Global.settings.hats[i];
					menuNotiIcon = notiIconHats;
					break;
				}
				case EquipmentTypes.FACE:
				{
					item = Global.settings.faces[i];
					menuNotiIcon = notiIconFaces;
					break;
				}
				case EquipmentTypes.TAIL:
				{
					item = Global.settings.tails[i];
					menuNotiIcon = notiIconTails;
					break;
				}
				case EquipmentTypes.PODIUM:
				{
					item = Global.settings.podiums[i];
					menuNotiIcon = notiIconPodiums;
					break;
				}
				case EquipmentTypes.PACK:
				{
					// Pack entries have no settings asset. Each one is a bare UnlockableBase that
					// carries only the pack id from packStatsShop[i].
					item = new UnlockableBase();
					item.id = PackItemStats.packStatsShop[i].packID;
					menuNotiIcon = notiIconPacks;
					break;
				}
				default:
				{
					throw new UnityException("Unhandled Equipment Type " + currentType.ToString());
				}
			}

			MenuElementEquipment spawnedItem = ((GameObject)Instantiate(equipmentListItemPrefab, itemsList)).GetComponent<MenuElementEquipment>();
			spawnedEquipmentListItems.Add(spawnedItem);
			// Passes index i, the same position later used by ItemSelected and by the equipped
			// fields.
			spawnedItem.Populate (this, menuNotiIcon, i, currentType, item);
		}

		// All coloured and equipped version of its item
		int textureCountement = 0;
		switch(currentType)
		{
			case EquipmentTypes.COLOR:
			{
				// The equipped index must be below the entry count; otherwise the list indexer
				// throws ArgumentOutOfRangeException.
				spawnedEquipmentListItems[equippedColor].SetEquippedAndSelected(true);
				textureCountement = equippedColor;
				break;
			}
			case EquipmentTypes.WEAPON:
			{
				spawnedEquipmentListItems[equippedWeapon].SetEquippedAndSelected(true);
				textureCountement = equippedWeapon;
				break;
			}
			case EquipmentTypes.HAT:
			{
				spawnedEquipmentListItems[equippedHat].SetEquippedAndSelected(true);
				break;
			}
			case EquipmentTypes.FACE:
			{
				spawnedEquipmentListItems[equippedFace].SetEquippedAndSelected(true);
				break;
			}
			case EquipmentTypes.TAIL:
			{
				spawnedEquipmentListItems[equippedTail].SetEquippedAndSelected(true);
				break;
			}
			case EquipmentTypes.PODIUM:
			{
				spawnedEquipmentListItems[equippedPodium].SetEquippedAndSelected(true);
				break;
			}
			case EquipmentTypes.PACK:
			{
				spawnedEquipmentListItems[equippedPack].SetEquippedAndSelected(true);
				textureCountement = equippedPack;
				break;
			}
			default:
			{
				throw new UnityException("Unhandled Equipment Type " + currentType.ToString());
			}
		}
		getSelectedItemId (currentType, textureCountement);
	}

	/// <summary>
	/// Tests the prefixes in enum-name order, case-sensitively except for PACK, where the id is
	/// upper-cased first. For example, "Pack_01" gives PACK, while "hat_x" matches nothing and
	/// throws. No underscore is required, so any id that merely begins with HAT counts as a hat.
	/// </summary>
	public static EquipmentTypes GetTypeFromPlayFabItemId(string a_itemId)
	{
		if(a_itemId.StartsWith(EquipmentTypes.COLOR.ToString()))
		{
			return EquipmentTypes.COLOR;
		}
		if(a_itemId.StartsWith(EquipmentTypes.WEAPON.ToString()))
		{
			return EquipmentTypes.WEAPON;
		}
		if(a_itemId.StartsWith(EquipmentTypes.HAT.ToString()))
		{
			return EquipmentTypes.HAT;
		}
		if(a_itemId.StartsWith(EquipmentTypes.FACE.ToString()))
		{
			return EquipmentTypes.FACE;
		}
		if(a_itemId.StartsWith(EquipmentTypes.TAIL.ToString()))
		{
			return EquipmentTypes.TAIL;
		}
		if(a_itemId.StartsWith(EquipmentTypes.PODIUM.ToString()))
		{
			return EquipmentTypes.PODIUM;
		}
		if(a_itemId.ToUpper().StartsWith(EquipmentTypes.PACK.ToString()))
		{
			return EquipmentTypes.PACK;
		}
		throw new UnityException("Could not parse ItemId '" + a_itemId + "' for any known EquipmentType");
	}

	// This function a random pack with random items within the pack
	public void RandomizeCharacter () {
		buyButton.gameObject.SetActive (false);
		showChestButton.gameObject.SetActive (false);

		Dictionary<EquipmentTypes, List<ItemInfo>> itemInventoryEquiped = new Dictionary<EquipmentTypes, List<ItemInfo>> ();
		Dictionary<EquipmentTypes, int> itemInventoryEquipedCount = new Dictionary<EquipmentTypes, int> ();

		int allItems = System.Enum.GetValues (typeof(EquipmentTypes)).Length;
		for (int j = 0; j < allItems; j++) {
			EquipmentTypes currentType = (EquipmentTypes)j;
			itemInventoryEquiped.Add (currentType, new List<ItemInfo> ());
			for (int i = 0; i < SaveGameInventory.Instance.itemsList.Count; i++) {

				if (SaveGameInventory.Instance.itemsList [i].ItemId.ToUpper ().StartsWith (currentType.ToString () + "_")) {
					itemInventoryEquiped [currentType].Add (SaveGameInventory.Instance.itemsList [i]);
				}
			}
			itemInventoryEquipedCount.Add (currentType, UnityEngine.Random.Range (0, itemInventoryEquiped [currentType].Count + 1));
		}
		if (itemInventoryEquipedCount [SelectionMenuEquipment.EquipmentTypes.COLOR] - 1 >= 0) {
			equippedColor = Global.GetIndexOfItemWithId (SelectionMenuEquipment.EquipmentTypes.COLOR, itemInventoryEquiped [SelectionMenuEquipment.EquipmentTypes.COLOR] [itemInventoryEquipedCount [SelectionMenuEquipment.EquipmentTypes.COLOR] - 1].ItemId);
		} else {
			equippedColor = 0;
		}
		if (itemInventoryEquipedCount [SelectionMenuEquipment.EquipmentTypes.WEAPON] - 1 >= 0) {
			equippedWeapon = Global.GetIndexOfItemWithId (SelectionMenuEquipment.EquipmentTypes.WEAPON, itemInventoryEquiped [SelectionMenuEquipment.EquipmentTypes.WEAPON] [itemInventoryEquipedCount [SelectionMenuEquipment.EquipmentTypes.WEAPON] - 1].ItemId);
		}  else {
			equippedWeapon = 0;
		}
		if (itemInventoryEquipedCount [SelectionMenuEquipment.EquipmentTypes.HAT] - 1 >= 0) {
			equippedHat = Global.GetIndexOfItemWithId (SelectionMenuEquipment.EquipmentTypes.HAT, itemInventoryEquiped [SelectionMenuEquipment.EquipmentTypes.HAT] [itemInventoryEquipedCount [SelectionMenuEquipment.EquipmentTypes.HAT] - 1].ItemId);
		} else {
			equippedHat = 0;
		}
		if (itemInventoryEquipedCount [SelectionMenuEquipment.EquipmentTypes.FACE] - 1 >= 0) {
			equippedFace = Global.GetIndexOfItemWithId (SelectionMenuEquipment.EquipmentTypes.FACE, itemInventoryEquiped [SelectionMenuEquipment.EquipmentTypes.FACE] [itemInventoryEquipedCount [SelectionMenuEquipment.EquipmentTypes.FACE] - 1].ItemId);
		} else {
			equippedFace = 0;
		}
		if (itemInventoryEquipedCount [SelectionMenuEquipment.EquipmentTypes.TAIL] - 1 >= 0) {
			equippedTail = Global.GetIndexOfItemWithId (SelectionMenuEquipment.EquipmentTypes.TAIL, itemInventoryEquiped [SelectionMenuEquipment.EquipmentTypes.TAIL] [itemInventoryEquipedCount [SelectionMenuEquipment.EquipmentTypes.TAIL] - 1].ItemId);
		} else {
			equippedTail = 0;
		}
		if (itemInventoryEquipedCount [SelectionMenuEquipment.EquipmentTypes.PODIUM] - 1 >= 0) {
			equippedPodium = Global.GetIndexOfItemWithId (SelectionMenuEquipment.EquipmentTypes.PODIUM, itemInventoryEquiped [SelectionMenuEquipment.EquipmentTypes.PODIUM] [itemInventoryEquipedCount [SelectionMenuEquipment.EquipmentTypes.PODIUM] - 1].ItemId);
		} else {
			equippedPodium = 0;
		}
		// The pack is resolved last. SetEquippedPack may then replace the hat, face and tail that
		// were picked above.
		if (itemInventoryEquipedCount [SelectionMenuEquipment.EquipmentTypes.PACK] - 1 >= 0) {
			SetEquippedPack (itemInventoryEquiped [SelectionMenuEquipment.EquipmentTypes.PACK] [itemInventoryEquipedCount [SelectionMenuEquipment.EquipmentTypes.PACK] - 1].ItemId);
		} else {
			equippedPack= 0;
		}
		ResetBlobToEquippedItems ();
		// SetPackChoise below overwrites the hat, face and tail keys again and calls
		// SaveToPlayfab, so the stored values for those slots end up coming from the pack.
		PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.colourChoice, Global.settings.colours[equippedColor].id, true);
		PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.weaponChoice, Global.settings.weaponsSingleHanded[equippedWeapon].id, true);
		PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.hatChoice, Global.settings.hats[equippedHat].id, true);
		PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.faceChoice, Global.settings.faces[equippedFace].id, true);
		PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.tailChoice, Global.settings.tails[equippedTail].id, true);
		PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.podiumChoice, Global.settings.podiums[equippedPodium].id, true);
		SetPackChoise (PackItemStats.packStatsShop [equippedPack].packID);
		PopulateItemsList ();
	}
	/// <summary>
	/// Saves the pack id, then for hat, face and tail either finds the matching settings index or
	/// falls back to 0 when the pack names none. Each of those strings is written as a pref, even
	/// when empty, and the whole set is then pushed with SaveToPlayfab. The loops have no break, so
	/// with duplicate ids the last match wins. A null stats result throws at stats.hat.
	/// </summary>
	private void SetPackChoise (string a_packid)
	{
		PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.packChoice, a_packid, true);
		var stats = PackItemStats.Instance.GetStatByID (a_packid);
		// Determine the equipped hat by the pack
		if(!String.IsNullOrEmpty(stats.hat))
		{
			for(int i = 0; i < Global.settings.hats.Count; i++)
			{
				if(stats.hat.Equals(Global.settings.hats[i].id))
				{
					equippedHat = i;
				}
			}
		}
		else
		{
			equippedHat = 0;
		}
		PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.hatChoice, stats.hat, true);
		// Determine the equipped face by the pack
		if(!String.IsNullOrEmpty(stats.face))
		{
			for(int i = 0; i < Global.settings.faces.Count; i++)
			{
				if(stats.face.Equals(Global.settings.faces[i].id))
				{
					equippedFace = i;
				}
			}
		}
		else
		{
			equippedFace = 0;
		}
		PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.faceChoice, stats.face, true);

		// Determine the equipped tail by the pack
		if(!String.IsNullOrEmpty(stats.tail))
		{
			for(int i = 0; i < Global.settings.tails.Count; i++)
			{
				if(stats.tail.Equals(Global.settings.tails[i].id))
				{
					equippedTail = i;
				}
			}
		}
		else
		{
			equippedTail = 0;
		}
		PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.tailChoice, stats.tail, true);
		PlayfabPrefs.SaveToPlayfab();	
	}
	/// <summary>
	/// Sets equippedPack and fills hat, face and tail only for the slots the pack names; empty
	/// slots keep their current indices, unlike in SetPackChoise. When the id has no stats entry,
	/// the first shop pack's stats are used instead.
	/// </summary>
	private void SetEquippedPack (string a_packid)
	{
		equippedPack = Global.GetIndexOfItemWithId (EquipmentTypes.PACK, a_packid);
		// Determine the equipped face by the pack
		var stats = PackItemStats.Instance.GetStatByID (a_packid);
		if (stats == null) {
			stats = PackItemStats.Instance.GetStatByID (PackItemStats.packStatsShop [0].packID);
		}
		if(!String.IsNullOrEmpty(stats.face))
		{
			equippedFace = Global.GetIndexOfItemWithId (EquipmentTypes.FACE, stats.face,false);
		}

		// Determine the equipped tail by the pack
		if(!String.IsNullOrEmpty(stats.tail))
		{
			equippedTail = Global.GetIndexOfItemWithId (EquipmentTypes.TAIL, stats.tail,false);
		}

		// Determine the equipped hat by the pack
		if(!String.IsNullOrEmpty(stats.hat))
		{
			equippedHat = Global.GetIndexOfItemWithId (EquipmentTypes.HAT, stats.hat,false);
		}
	}

	/// <summary>
	/// Picks the first inventory item tagged as equipment or pack and shows the tutorial hint for
	/// its category. The tags are tested in the order colour, face, hat, tail, weapon, pack, so an
	/// item with several tags takes the first match. itemToSelect is not cleared beforehand, so an
	/// earlier target stays if nothing qualifies.
	/// </summary>
	public void DisplayFirstItemEquipFTUE()
	{
		// Locate the first item eligible to make into the ftue sequence
		for(int i = 0; i < SaveGameInventory.Instance.itemsList.Count; i++)
		{
			ShopItemInfo thisItem = ShopItems.Instance.GetShopItemInfo(SaveGameInventory.Instance.itemsList[i].ItemId);
			if(thisItem.tags.Contains(StaticStrings.CatalogItemTags.equipment) || thisItem.tags.Contains(StaticStrings.CatalogItemTags.pack))
			{
				itemToSelect = thisItem;
				break;
			}
		}
		if(itemToSelect == null)
		{
			return;
		}
		if(itemToSelect.tags.Contains(StaticStrings.CatalogItemTags.color))
		{
			// A colour item skips the category hint and goes straight to the equip arrow.
			EquipFTUEOnCorrectCategoryDisplayed();
		}
		else if (itemToSelect.tags.Contains(StaticStrings.CatalogItemTags.face))
		{
			faceFTUE.SetActive(true);
			
		}
		else if (itemToSelect.tags.Contains(StaticStrings.CatalogItemTags.hat))
		{
			hatFTUE.SetActive(true);
		}
		else if (itemToSelect.tags.Contains(StaticStrings.CatalogItemTags.tail))
		{
			tailFTUE.SetActive(true);
		}
		else if (itemToSelect.tags.Contains(StaticStrings.CatalogItemTags.weapon))
		{
			weaponFTUE.SetActive(true);
		}
		else if (itemToSelect.tags.Contains(StaticStrings.CatalogItemTags.pack))
		{
			packFTUE.SetActive(true);
		}
	}

	/// <summary>
	/// SelectEquipmentType also calls this on every tab change, so the arrow is retried whenever
	/// the list is rebuilt. It does nothing once itemToSelect is null.
	/// </summary>
	private void EquipFTUEOnCorrectCategoryDisplayed()
	{
		if(itemToSelect == null)
		{
			return;
		}
		StartCoroutine(DelayedEquipFTUEOnCorrectCategoryDisplayed());
	}
	/// <summary>
	/// Everything after the yield runs one frame later, against the list as rebuilt by the call
	/// that started it. If the target is not in that list, the hints are still switched but the
	/// arrow keeps its old target.
	/// </summary>
	IEnumerator DelayedEquipFTUEOnCorrectCategoryDisplayed()
	{
		yield return null;
		faceFTUE.SetActive(false);
		hatFTUE.SetActive(false);
		tailFTUE.SetActive(false);
		weaponFTUE.SetActive(false);
		packFTUE.SetActive(false);
		equipFTUE.SetActive(true);
		for(int i = 0; i <spawnedEquipmentListItems.Count; i++)
		{
			// The match is by reference against the ShopItemInfo held by each entry.
			if(spawnedEquipmentListItems[i].shopItemInfo==itemToSelect)
			{
				equipFTUEArrowFollow.target=spawnedEquipmentListItems[i].transform;
				itemCenter.CenterOnItem(spawnedEquipmentListItems[i].GetComponent<RectTransform>());
				break;
			}
		}
	}

	public void UpdateNotificationIcons()
	{
		notiIconColors.RefreshState();
		notiIconWeapons.RefreshState();
		notiIconHats.RefreshState();
		notiIconFaces.RefreshState();
		notiIconTails.RefreshState();
		notiIconPodiums.RefreshState();
		notiIconPacks.RefreshState();
	}

	/// <summary>
	/// Re-runs the current tab's selection, which discards previews and rebuilds the list.
	/// </summary>
	public void ReturnCurrentEquipmentType()
	{
		SelectEquipmentType((int)currentType);
	}

	/// <summary>
	/// Order matters here: the preview is reset before currentType changes, and currentType must be
	/// set before PopulateItemsList reads it. An int outside 0–6 makes PopulateItemsList throw
	/// UnityException.
	/// </summary>
	public void SelectEquipmentType(int a_equipmentType)
	{
		ResetBlobToEquippedItems();

		for(int a = 0; a < tabButtonAnimators.Length; a++)
		{
			if(a_equipmentType == a)
			{
				tabButtonAnimators[a].SetTrigger("Pressed");
			}
			else
			{
				tabButtonAnimators[a].SetTrigger("Normal");
			}
		}

		currentType = (EquipmentTypes)a_equipmentType;
		PopulateItemsList();

		podiumLockedHierarchy.SetActive(false);

		EquipFTUEOnCorrectCategoryDisplayed();

		showChestButton.gameObject.SetActive(false);
		buyButton.gameObject.SetActive(false);

	}

	/// <summary>
	/// Highlights entry a_index, previews it, and commits it when it is unlocked. It then updates
	/// the chest, buy and podium-lock widgets, ends the tutorial step if one is active, and
	/// refreshes the effect preview.
	/// </summary>
	public override void ItemSelected(int a_index, bool a_forceSelect)
	{
		if(itemToSelect!= null && spawnedEquipmentListItems[a_index].shopItemInfo!=itemToSelect)
		{
			return;
		}

		// selectedItem still points at the previous highlight, which PopulateItemsList set to the
		// equipped entry.
		spawnedEquipmentListItems[selectedItem].SetSelected(false);
		selectedItem = a_index;
		MenuElementEquipment item = spawnedEquipmentListItems[selectedItem];
		item.SetSelected(true);
		AudioController.Play ("UI_SelectItem");

		switch(currentType)
		{
			case EquipmentTypes.COLOR:
			{
				RefreshBlobColour(selectedItem);
				break;
			}
			case EquipmentTypes.WEAPON:
			{
				previewedWeapon = selectedItem;
				break;
			}
			case EquipmentTypes.HAT:
			{
				previewedHat = selectedItem;
				break;
			}
			case EquipmentTypes.FACE:
			{
				previewedFace = selectedItem;
				break;
			}
			case EquipmentTypes.TAIL:
			{
				previewedTail = selectedItem;
				break;
			}
			case EquipmentTypes.PODIUM:
			{
				previewedPodium = selectedItem;
				break;
			}
			case EquipmentTypes.PACK:
			{
				// Previewing a pack also previews its hat, face and tail, using the first settings
				// entry whose id matches or 0 when the pack names none. For example, a pack with
				// an empty hat string previews hat index 0.
				previewedPack = selectedItem;
				if(!String.IsNullOrEmpty(PackItemStats.packStatsShop[a_index].hat))
				{
					for(int a = 0; a < Global.settings.hats.Length; a++)
					{
						if(Global.settings.hats[a].id.Equals(PackItemStats.packStatsShop[a_index].hat))
						{
							previewedHat = a;
							break;
						}
					}
				}
				else
				{
					previewedHat = 0;
				}
				if(!String.IsNullOrEmpty(PackItemStats.packStatsShop[a_index].face))
				{
					for(int a = 0; a < Global.settings.faces.Length; a++)
					{
						if(Global.settings.faces[a].id.Equals(PackItemStats.packStatsShop[a_index].face))
						{
							previewedFace = a;
							break;
						}
					}
				}
				else
				{
					previewedFace = 0;
				}

				if(!String.IsNullOrEmpty(PackItemStats.packStatsShop[a_index].tail))
				{
					for(int a = 0; a < Global.settings.tails.Length; a++)
					{
						if(Global.settings.tails[a].id.Equals(PackItemStats.packStatsShop[a_index].tail))
						{
							previewedTail = a;
							break;
						}
					}
				}
				else
				{
					previewedTail = 0;
				}
				break;
			}
			default:
			{
				throw new UnityException("Unhandled Equipment Type " + currentType.ToString());
			}
		}

		// Colour was already redrawn above. Every other type redraws the full equipment from the
		// previewed indices.
		if(currentType != EquipmentTypes.COLOR)
		{
			RefreshBlobEquipment(previewedWeapon, previewedHat, previewedFace, previewedTail);
		}

		bool unlocked = item.IsUnlocked();
		if(unlocked)
		{
			recreatePlayer = true;

			// Each case unmarks the previously equipped entry before replacing the index and
			// saving the id. The pack case goes through SetPackChoise, which also changes the
			// equipped hat, face and tail and pushes to Playfab.
			switch(currentType)
			{
				case EquipmentTypes.COLOR:
				{
					spawnedEquipmentListItems[equippedColor].SetEquipped(false);
					equippedColor = selectedItem;
					PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.colourChoice, Global.settings.colours[equippedColor].id, true);
					break;
				}
				case EquipmentTypes.WEAPON:
				{
					spawnedEquipmentListItems[equippedWeapon].SetEquipped(false);
					equippedWeapon = selectedItem;
					PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.weaponChoice, Global.settings.weaponsSingleHanded[equippedWeapon].id, true);
					break;
				}
				case EquipmentTypes.HAT:
				{
					spawnedEquipmentListItems[equippedHat].SetEquipped(false);
					equippedHat = selectedItem;
					PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.hatChoice, Global.settings.hats[equippedHat].id, true);
					break;
				}
				case EquipmentTypes.FACE:
				{
					spawnedEquipmentListItems[equippedFace].SetEquipped(false);
					equippedFace = selectedItem;
					PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.faceChoice, Global.settings.faces[equippedFace].id, true);
					break;
				}
				case EquipmentTypes.TAIL:
				{
					spawnedEquipmentListItems[equippedTail].SetEquipped(false);
					equippedTail = selectedItem;
					PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.tailChoice, Global.settings.tails[equippedTail].id, true);
					break;
				}
				case EquipmentTypes.PODIUM:
				{
					spawnedEquipmentListItems[equippedPodium].SetEquipped(false);
					equippedPodium = selectedItem;
					PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.podiumChoice, Global.settings.podiums[equippedPodium].id, true);
					break;
				}
				case EquipmentTypes.PACK:
				{
					spawnedEquipmentListItems[equippedPack].SetEquipped(false);
					equippedPack = selectedItem;
					SetPackChoise (PackItemStats.packStatsShop [equippedPack].packID);
					break;
				}
				default:
				{
					throw new UnityException("Unhandled Equipment Type " + currentType.ToString());
				}
			}

			spawnedEquipmentListItems[selectedItem].SetEquipped(true);
			showChestButton.gameObject.SetActive (false);
		}
		else if(item.IsLockedChest ())
		{
			showChestButton.gameObject.SetActive (true);
		}

		if(currentType == EquipmentTypes.PODIUM)
		{
			podiumLockedHierarchy.SetActive(!unlocked);
		}

		if(buyButton != null) 
		{
			// The price shown is the larger of the two costs, with the gem icon when gemCost is
			// above zero. For example, 50 gems and 0 coins shows "50" with a gem, and 0 gems and
			// 200 coins shows "200" with a coin. Showing the buy button hides the chest button.
			if(item.CanBePurchased() && currentType != EquipmentTypes.PODIUM)
			{
				buyButtonCostText.text = Mathf.Max(item.gemCost, item.coinCost).ToString();
				buyButtonCostIcon.sprite = item.gemCost > 0 ? gemSprite : coinSprite;
				buyButton.gameObject.SetActive(true);
				showChestButton.gameObject.SetActive (false);
			}
			else
			{
				buyButton.gameObject.SetActive(false);
			}
		}

		// The first accepted selection ends the equip tutorial. For example, with a
		// HasPlayedTutorial value of 2, the play-mode hint is shown and the stat becomes 3.
		if(itemToSelect!=null)
		{
			itemToSelect=null;
			equipFTUE.SetActive(false);
            if (PlayerProfile.GetStatInt(PlayerProfileStats.HasPlayedTutorial, 0) < 4)
            {
				selectPlayModeFTUE.SetActive(true);
            }
			PlayerProfile.SetStat(PlayerProfileStats.HasPlayedTutorial, 3);
		}
		getSelectedItemId (currentType, selectedItem);
	}

	/// <summary>
	/// Pays in gems when gemCost is above zero and in coins otherwise, with the matching amount.
	/// The entry's default foreground colour, as a hex string, goes into the confirmation text.
	/// OSelected runs as the completion callback.
	/// </summary>
	public void BuySelectedItem()
	{
		MenuElementEquipment selectedMenuElement = spawnedEquipmentListItems[selectedItem];
		string selectedItemName = selectedMenuElement.displayName;
		string color = ColorUtility.ToHtmlStringRGBA(selectedMenuElement.GetDefaultFgColor());
		AudioController.Play ("UI_Select");
		TryPurchase(selectedMenuElement.shopItemInfo.itemID, color, selectedItemName, selectedMenuElement.gemCost > 0 ? CurrencyTypes.GemType : CurrencyTypes.CoinType, selectedMenuElement.gemCost > 0 ? selectedMenuElement.gemCost : selectedMenuElement.coinCost, GUIUtils.GetTermTranslation("MAKE_PURCHASE_TITLE"), GUIUtils.GetTermTranslation("PURCHASE_CUNTENT", color, GUIUtils.GetTermTranslation(selectedItemName)), OSelected);
	}
		

	public void ShareButtonDown()
	{
		Screenshot.Instance.TakePic();
	}

	/// <summary>
	/// A Special item opens the activity task panel while the current task has not expired.
	/// Otherwise Common and Rare map to an Epic chest, and every other rarity, including Special
	/// with an expired task, maps to Legendary before the chest button's PanelNotifier transitions.
	/// </summary>
	public void ShowChestButtonDown()
	{
		if(spawnedEquipmentListItems[selectedItem].Rarity == ItemRarities.Special&&!ActivityTaskManager.OnprogressingActivityTaskData().isExpired)
		{
			PanelManager.Instance.EnableScreen(PanelID.ActivityTaskPanel);
			return;
		}
		switch (spawnedEquipmentListItems[selectedItem].Rarity) {
		case ItemRarities.Common:
		case ItemRarities.Rare:
			fromeShopChestType = ChestTypes.Epic;
			break;
		default:
			fromeShopChestType = ChestTypes.Legendary;
			break;
		}
		isFromShop = true;
		showChestButton.transform.GetComponent<PanelNotifier> ().TransitionAll ();
	}

	protected override void PurchaseSucceeded(bool success,string a_errorMsg)
	{
		base.PurchaseSucceeded(success,a_errorMsg);
		// The list is rebuilt so the bought item shows as unlocked; the bought item stays selected
		// for OSelected, which the success popup runs.
		if(success)
		{
			AchievementManager.OnEquipmentItemPurchased();
			// PopulateItemsList overwrites selectedItem with the equipped index, so the bought
			// index is saved here and restored afterwards.
			int boughtItem = selectedItem;
			PopulateItemsList();
			selectedItem = boughtItem;
			AudioController.Play ("UI_Purchase");
		}
	}

	/// <summary>
	/// Resolves the id of entry index for colour, weapon or pack and shows FxContent initialised
	/// with it when SkillEffects has data for that id. Every other type, or an id without data,
	/// hides the panel.
	/// </summary>
	void getSelectedItemId(EquipmentTypes currentType,int index)
	{
		string id = "";
				switch (currentType) {
		case EquipmentTypes.COLOR:
			id = Global.settings.colours [index].id;
			break;
		case EquipmentTypes.WEAPON:
			id = Global.settings.weaponsSingleHanded [index].id;
			break;
		case EquipmentTypes.PACK:
			id = PackItemStats.packStatsShop [index].packID;
			break;
		default:
			FxContent.SetActive (false);
			return;
		}
		if (dalratra.Singleton<SkillEffects>.Instance.allData.ContainsKey (id)) {
			FxContent.SetActive (true);
			FxContent.GetComponent<TryFxContent> ().InitData (currentType, id);
		} else {
			FxContent.SetActive (false);
		}
	}

	/// <summary>
	/// Forwards to the highlighted entry's OnSelected. BuySelectedItem passes this as the purchase
	/// callback.
	/// </summary>
	public void OSelected()
	{
		spawnedEquipmentListItems[selectedItem].OnSelected();
	}
}
