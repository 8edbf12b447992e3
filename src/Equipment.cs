/*
 * Holds a character's six cosmetic slots as integer indices and converts between them, string item
 * ids and a comma-separated text form. The string-id constructor resolves each id to an index, and
 * all three static builders end in it: one from the player's saved choices, one from those choices
 * with a single item swapped in, and one fixed tutorial loadout. ToString and the config-string
 * constructor use the same six-field order, so the text form can be stored and rebuilt.
 */
using System;

[Serializable]
public struct Equipment
{
	public int colour;
	public int weapon;
	public int hat;
	public int face;
	public int tail;
	public int podium;

	public Equipment(int a_colour, int a_weapon, int a_hat, int a_face, int a_tail, int a_podium)
	{
		colour = a_colour;
		weapon = a_weapon;
		hat = a_hat;
		face = a_face;
		tail = a_tail;
		podium = a_podium;
	}
	
	/// <summary>
	/// Resolves each id to its index within its own equipment type; podium is the only slot looked
	/// up with the last argument true.
	/// </summary>
	public Equipment(string a_colour, string a_weapon, string a_hat, string a_face, string a_tail, string a_podium)
	{
		colour = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.COLOR, a_colour, false);
		weapon = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.WEAPON, a_weapon, false);
		hat = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.HAT, a_hat, false);
		face = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.FACE, a_face, false);
		tail = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.TAIL, a_tail, false);
		podium = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.PODIUM, a_podium, true);
	}
	
	public Equipment(string config)
	{
		// A struct constructor must assign every field, so all slots start at 0 before parsing.
		colour = 0;
		weapon = 0;
		hat = 0;
		face = 0;
		tail = 0;
		podium = 0;
		
		// Parses the text written by ToString: "3,0,2,1,0,4" gives colour 3 and podium 4. Any
		// other field count leaves every slot 0, and a non-numeric field makes Int32.Parse throw
		// FormatException.
		string[] itemNames = config.Split(',');
		if (itemNames.Length == 6)
		{
			colour = Int32.Parse(itemNames[0]);
			weapon = Int32.Parse(itemNames[1]);
			hat = Int32.Parse(itemNames[2]);
			face = Int32.Parse(itemNames[3]);
			tail = Int32.Parse(itemNames[4]);
			podium = Int32.Parse(itemNames[5]);
		}
	}

	public override string ToString()
	{
		return string.Format("{0},{1},{2},{3},{4},{5}", colour, weapon, hat, face, tail, podium);
	}
	
	/// <summary>
	/// Builds equipment known by the player given what they currently have equipped
	/// </summary>
	/// <returns></returns>
	public static Equipment MakeFromPlayerPrefs()
	{
		// A missing key yields an empty id.
		string sf_colour = PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.colourChoice, "");
		string sf_weapon = PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.weaponChoice, "");
		string  sf_hat = PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.hatChoice, "");
		string  sf_face = PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.faceChoice, "");
		string  sf_tail = PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.tailChoice, "");
		string  sf_podium = PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.podiumChoice, "");
		string  sf_pack = PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.packChoice, "");
		
		// Colour, podium and pack fall back to the first configured entry when the saved id is not
		// in the inventory; weapon, hat, face and tail are passed on unchecked.
		if (SaveGameInventory.Instance.GetItem(sf_colour) == null)
		{
			sf_colour = Global.settings.colours[0].id;
		}

		if (SaveGameInventory.Instance.GetItem(sf_podium) == null)
		{
			sf_podium = Global.settings.podiums[0].id;
		}

		if (SaveGameInventory.Instance.GetItem(sf_pack) == null)
		{
			sf_pack = PackItemStats.packItemStats[0].packID;
		}

		PackItemStats.PackStat currentPack = dalratra.Singleton<PackItemStats>.Instance.GetStatByID(sf_pack);
	
		// A pack's hat, tail and face take precedence over the separately saved choices; an empty
		// pack slot leaves the saved choice in place.
		if (!string.IsNullOrEmpty(currentPack.hat))
		{
			sf_hat = currentPack.hat;
		}
		
		if (!string.IsNullOrEmpty(currentPack.tail))
		{
			sf_tail = currentPack.tail;
		}
		
		if (!string.IsNullOrEmpty(currentPack.face))
		{
			sf_face = currentPack.face;
		}

		return new Equipment(sf_colour, sf_weapon, sf_hat, sf_face, sf_tail, sf_podium);
	}
	
	/// <summary>
	/// Returns the saved loadout with one item changed; item types other than pack, weapon and
	/// colour return it unchanged.
	/// </summary>
	public static Equipment MakeFromSkillEffectAttempt(SelectionMenuEquipment.EquipmentTypes _itemType, string _itemID)
	{
		Equipment currentEquipment = MakeFromPlayerPrefs();

		// Specify the item to change for the output equipment
		switch (_itemType)
		{
			// A pack replaces only the slots it defines.
			case SelectionMenuEquipment.EquipmentTypes.PACK:
				PackItemStats.PackStat chosenPack = dalratra.Singleton<PackItemStats>.Instance.GetStatByID(_itemID);
	
				if (!string.IsNullOrEmpty(chosenPack.hat))
				{
					currentEquipment.hat = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.HAT, chosenPack.hat, false);
				}
		
				if (!string.IsNullOrEmpty(chosenPack.tail))
				{
					currentEquipment.tail = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.TAIL, chosenPack.tail, false);
				}
		
				if (!string.IsNullOrEmpty(chosenPack.face))
				{
					currentEquipment.face = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.FACE, chosenPack.face, false);
				}
				
				break;
			case SelectionMenuEquipment.EquipmentTypes.WEAPON:
				currentEquipment.weapon = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.WEAPON, _itemID, false);
				break;
			case SelectionMenuEquipment.EquipmentTypes.COLOR:
				currentEquipment.colour = Global.GetIndexOfItemWithId(SelectionMenuEquipment.EquipmentTypes.COLOR, _itemID, false);
				break;
		}

		return currentEquipment;
	}

	/// <summary>
	/// Fixed loadout: colour and weapon by id, hat, face and tail only where the named pack defines
	/// them, and podium resolved from an empty id.
	/// </summary>
	public static Equipment TutorialPlayer()
    {
		string sf_colour = "COLOR_Rainbow";
		string sf_weapon = "WEAPON_Heroes Arsenal";
		string sf_hat = "";
		string sf_face ="";
		string sf_tail = "";
		string sf_podium = "";
		string sf_pack = "Pack_Hores";

		PackItemStats.PackStat currentPack = dalratra.Singleton<PackItemStats>.Instance.GetStatByID(sf_pack);

		if (!string.IsNullOrEmpty(currentPack.hat))
		{
			sf_hat = currentPack.hat;
		}

		if (!string.IsNullOrEmpty(currentPack.tail))
		{
			sf_tail = currentPack.tail;
		}

		if (!string.IsNullOrEmpty(currentPack.face))
		{
			sf_face = currentPack.face;
		}

		return new Equipment(sf_colour, sf_weapon, sf_hat, sf_face, sf_tail, sf_podium);
	}
}
