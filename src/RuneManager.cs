/*
 * Keeps the player's owned runes and the instance id in each equip slot as static state.
 * SetCurrentRunesBasedOnSaveGame rebuilds both from SaveGameInventory and PlayfabPrefs, and it
 * must run before the equip and sale methods, which index equippedRunes. Owned runes live in a
 * list sorted by sortingIndex, used by index, and in a dictionary keyed by instance id, used for
 * stat lookups. Each slot holds an instance id or an empty string, mirrored in PlayfabPrefs under
 * equippedRune plus the slot number.
 */
using System;
using System.Collections.Generic;
using dalratra;
using UnityEngine;

public class RuneManager
{
    /// <summary>
    /// Null until the first SetCurrentRunesBasedOnSaveGame call; after that, it has one entry per
    /// slot.
    /// </summary>
    public static string[] equippedRunes = null;
    public const int RUNE_EQUIP_SLOTS = 4;

    public static List<RuneInstance> ownedRunes = new List<RuneInstance>();
    public static Dictionary<string, Rune> ownedRunesByInstanceId = new Dictionary<string, Rune>();

    /// <summary>
    /// A value pairing an owned rune with its inventory instance id and its sort key.
    /// </summary>
    public struct RuneInstance
    {
        public string instanceId;
        public Rune   rune;
        public int    sortingIndex;

        public RuneInstance(string a_instanceId, Rune a_rune, int a_sortingIndex)
        {
            instanceId = a_instanceId;
            rune = a_rune;
            sortingIndex = a_sortingIndex;
        }

        /// <summary>
        /// Two instances are equal when instanceId and rune match; sortingIndex is ignored, and
        /// GetHashCode uses the same two fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            if (obj == null || !(obj is RuneInstance))
            {
                return false;
            }

            return instanceId == ((RuneInstance)obj).instanceId && rune == ((RuneInstance)obj).rune;
        }

        public bool Equals(RuneInstance p)
        {
            // If parameter is null return false:
            if ((object)p == null)
            {
                return false;
            }

            // Return true if the fields match:
            return instanceId == p.instanceId && rune == p.rune;
        }

        public override int GetHashCode()
        {
            return instanceId.GetHashCode() ^ rune.GetHashCode();
        }

        public static bool operator ==(RuneInstance a, RuneInstance b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Return true if the fields match:
            return a.instanceId == b.instanceId && a.rune == b.rune;
        }

        public static bool operator !=(RuneInstance a, RuneInstance b)
        {
            return !(a == b);
        }
    }

    /// <summary>
    /// Each equipped rune adds its bonus over 1.0, so bonuses stack additively: damageMult values
    /// of 1.2 and 1.1 give 1.3, not 1.32. With nothing equipped, or with equippedRunes null, all
    /// five stay at 1.0.
    /// </summary>
    public static void GetTotalEquippedRuneMults(out float a_damage, out float a_health, out float a_moveSpeed, out float a_attackSpeed, out float a_magnet)
    {
        a_damage = 1.0f;
        a_health = 1.0f;
        a_moveSpeed = 1.0f;
        a_attackSpeed = 1.0f;
        a_magnet = 1.0f;
        if(equippedRunes != null)
        {
            for (int i = 0; i < equippedRunes.Length; i++)
            {
                if (equippedRunes[i] != "")
                {
                    // SetCurrentRunesBasedOnSaveGame and OnRuneSold clear ids that are no longer
                    // owned. Any id still missing from the dictionary throws KeyNotFoundException.
                    Rune rune = ownedRunesByInstanceId[equippedRunes[i]];
                    a_damage += rune.damageMult - 1.0f;
                    a_health += rune.healthMult - 1.0f;
                    a_moveSpeed += rune.moveSpeedMult - 1.0f;
                    a_attackSpeed += rune.attackSpeedMult - 1.0f;
                    a_magnet += rune.magnetMult - 1.0f;
                }
            }
        }
    }

    static void AddOwnedRune(string a_instanceId, Rune a_rune, int a_sortingIndex)
    {
        // The list entry is added first, so with a duplicate instance id the entry stays in the
        // list when the dictionary Add throws.
        ownedRunes.Add(new RuneInstance(a_instanceId, a_rune, a_sortingIndex));
        ownedRunesByInstanceId.Add(a_instanceId, a_rune);
    }

    public static void AddOwnedRune(ItemInfo a_rune)
    {
        int sortingIndex;
        // A missing CustomData or a missing sortingIndex entry gives the rune a sort key of 0.
        if (a_rune.CustomData == null || !a_rune.CustomData.ContainsKey("sortingIndex"))
        {
            sortingIndex = 0;
        }
        else
        {
            sortingIndex = int.Parse(a_rune.CustomData["sortingIndex"]);
        }

        // The new entry is appended at the end regardless of its sortingIndex and stays there
        // until the next full rebuild.
        ownedRunes.Add(new RuneInstance(a_rune.ItemInstanceId, Singleton<RuneStats>.Instance.allRunes[a_rune.ItemId], sortingIndex));
        ownedRunesByInstanceId.Add(a_rune.ItemInstanceId, Singleton<RuneStats>.Instance.allRunes[a_rune.ItemId]);
    }

    //Run Whenever We Might Lost/Gained Items
    public static void SetCurrentRunesBasedOnSaveGame()
    {
        // New collections replace the old ones, so references taken before this call keep the old
        // contents.
        ownedRunes = new List<RuneInstance>();
        ownedRunesByInstanceId = new Dictionary<string, Rune>();
        equippedRunes = new string[RUNE_EQUIP_SLOTS];

        SerializableList<ItemInfo> inv = SaveGameInventory.Instance.itemsList;
        for (int i = 0; i < inv.Count; i++)
        {
            // Only item ids starting with RUNE count. Rune ids missing from allRunes are logged
            // and skipped instead of being added.
            if (inv[i].ItemId.StartsWith("RUNE"))
            {
                string id = inv[i].ItemId;
                if (Singleton<RuneStats>.Instance.allRunes.ContainsKey(id))
                {
                    int sortingIndex;
                    if (inv[i].CustomData == null || !inv[i].CustomData.ContainsKey("sortingIndex"))
                    {
                        sortingIndex = 0;
                    }
                    else
                    {
                        sortingIndex = int.Parse(inv[i].CustomData["sortingIndex"]);
                    }
                    AddOwnedRune(inv[i].ItemInstanceId, Singleton<RuneStats>.Instance.allRunes[id], sortingIndex);
                }
                else
                {
                    Debug.LogError("Own a rune with an invalid id: " + inv[i].ItemId);
                }
            }
        }
        // Sorting after loading makes owned-rune indexes, as used by OnRuneSold and
        // IsOwnedRuneAtIndexEquipped, follow sortingIndex order.
        ownedRunes.Sort((x, y) => x.sortingIndex.CompareTo(y.sortingIndex));

        //Load Equipped Runes
        for (int i = 0; i < RUNE_EQUIP_SLOTS; i++)
        {
            equippedRunes[i] = PlayfabPrefs.GetString(StaticStrings.PlayerPrefsKeys.equippedRune + i, "");
            // We Don't Have This Rune, Un-Equip It
            if ((equippedRunes[i] != "") && (!ownedRunesByInstanceId.ContainsKey(equippedRunes[i])))
            {
                equippedRunes[i] = "";
                PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.equippedRune + i, "", true);
            }
        }
    }

    public static void EquipRune(int a_runeSlot, string a_runeInstanceId)
    {
        int index;
        //If A Slot Already Has The Rune We Want To Equip, We Need To Remove it From That Slot
        //Else We Wont Be Able To Equip It, As It We Never Un-Equip The Rune That Was Already In It's Slot
        if (Helpers.ArrayContains(equippedRunes, a_runeInstanceId, out index))
        {
            equippedRunes[index] = "";
            PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.equippedRune + index, "", true);
        }
        //Then We Can Equip The Rune
        equippedRunes[a_runeSlot] = a_runeInstanceId;
        // Whatever was in a_runeSlot is overwritten and so becomes unequipped. For example,
        // equipping the rune in slot 1 to slot 3 leaves slot 1 empty and slot 3 holding it.
        PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.equippedRune + a_runeSlot, a_runeInstanceId, true);
    }

    public static void UnequipRune(int a_runeSlot)
    {
        // An out-of-range slot throws before anything is saved.
        equippedRunes[a_runeSlot] = "";
        PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.equippedRune + a_runeSlot, "", true);
    }

    public static void OnRuneSold(int a_ownedRuneIndex)
    {
        // a_ownedRuneIndex is an index into the sorted ownedRunes list.
        RuneInstance removedRune = ownedRunes[a_ownedRuneIndex];
        ownedRunes.RemoveAt(a_ownedRuneIndex);
        ownedRunesByInstanceId.Remove(removedRune.instanceId);

        // Only the first slot holding the sold id is cleared and saved.
        for(int i = 0; i < equippedRunes.Length; i++)
        {
            if (equippedRunes[i] != "" && removedRune.instanceId == equippedRunes[i])
            {
                equippedRunes[i] = "";
                PlayfabPrefs.SetString(StaticStrings.PlayerPrefsKeys.equippedRune + i, "", true);
                break;
            }
        }
    }

    public static bool IsOwnedRuneAtIndexEquipped(int a_index)
    {
        // The index is into the sorted ownedRunes list, in the same order OnRuneSold uses.
        return Helpers.ArrayContains(equippedRunes, ownedRunes[a_index].instanceId);
    }
}
