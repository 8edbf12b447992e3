/*
 * Builds per-ability upgrade data from the shop catalog and the player's inventory.
 * ReadFromPlayFab scans catalog items whose IDs end in an upgrade step number, creates one
 * MetaAbilityStats per ability type, and fills that step's cost, upgrade value and level
 * requirement. Each MetaAbilityStats works out its current level from owned inventory items when
 * it is created, so the inventory and unlock-level stats must be loaded first.
 */
using System.Collections.Generic;
using dalratra;
using Warrior.Ability;

public class MetaAbilitiesStats
{
	public class MetaAbilityStats
	{
		public EAbilityType type;
        /// <summary>
        /// Five slots, one per upgrade step; index n-1 holds step n, matching the 1-5 range
        /// GetPlayfabCatalogItem accepts.
        /// </summary>
        public float[] upgrades = null;
		public int[] costs = null;
        public int[] levelRequirements = null;
		// this is int or it may get saved to playfab as a float and then fail to load
		public int unlockLevel;
		public ShopItemInfo playFabItem = null;
		public int level { get; private set; }

		public float currentUpgrade
		{
			// Level 0 means no step is owned and yields 0; level 3 yields upgrades[2].
			get { return level > 0 ? upgrades[level - 1] : 0; }
		}

        public bool isMaxed
        {
            get { return level == upgrades.Length; }
        }

        public bool canBeAimed { get; private set; }

		public UnityEngine.Sprite iconSprite;
		public UnityEngine.Sprite iconSpriteLevel_1;
		public UnityEngine.Sprite iconSpriteLevel_2;
		public UnityEngine.Sprite iconSpriteLocked;
		public UnityEngine.Sprite previewSprite;
		public int effectLevel;

		public MetaAbilityStats(EAbilityType a_type)
		{
			type = a_type;

			upgrades = new float[5];
            costs = new int[5];
            levelRequirements = new int[5];

            level = upgrades.Length;

            // Probes from step 5 downward and stops at the highest owned step: owning steps 1-3
            // gives level 3, and owning none gives 0.
            while (level > 0 && GetPlayFabInventoryItem(type, level) == null)
            {
                --level;
            }

			unlockLevel = Singleton<AbilityUnlockLevelsStats>.Instance.statsById[type].Level;
            // At level 0 the step-1 item is used, so a player who owns no step still points at the
            // first purchasable one.
            playFabItem = GetPlayfabCatalogItem(type, level == 0 ? 1 : level);
            canBeAimed = type == EAbilityType.Dash || type == EAbilityType.Fireball || type == EAbilityType.Hook || type == EAbilityType.JumpAttack;

            iconSprite = ResourceLoader.Load<UnityEngine.Sprite>("Ability_Icon_" + type);
            iconSpriteLevel_1 = ResourceLoader.Load<UnityEngine.Sprite>("FX_Icon_" + type + "_" + 1);
            iconSpriteLevel_2 = ResourceLoader.Load<UnityEngine.Sprite>("FX_Icon_" + type + "_" + 2);
            iconSpriteLocked = ResourceLoader.Load<UnityEngine.Sprite>("Ability_Icon_Locked_" + type);
            previewSprite = ResourceLoader.Load<UnityEngine.Sprite>("Ability_Preview_" + type);

            effectLevel = 0;
		}

		public void Upgrade()
        {
            // The bought step's item was added by the purchase; only the level moves on.
            ++level;
		}
            
		public void Unlock()
        {
		}
	}

	public static ShopItemInfo GetPlayfabCatalogItem(EAbilityType a_type, int a_level)
    {
        // Steps outside 1-5 return null without a lookup.
        if (a_level <=0 || a_level >5) return null;
        return Singleton<ShopItems>.Instance.GetShopItemInfo("ABILITY_" + a_type + "Upgrade" + a_level);
    }

    public static ShopItemInfo GetPlayfabCatalogItem(EAbilityType a_type)
    {
        return Singleton<ShopItems>.Instance.GetShopItemInfo("ABILITY_" + a_type);
    }

    public static ItemInfo GetPlayFabInventoryItem(EAbilityType a_type, int a_level)
    {
        return SaveGameBase<SaveGameInventory>.Instance.GetItem("ABILITY_" + a_type + "Upgrade" + a_level);
    }

    public static ItemInfo GetPlayFabInventoryItem(EAbilityType a_type)
    {
        return SaveGameBase<SaveGameInventory>.Instance.GetItem("ABILITY_" + a_type);
    }

	public static Dictionary<EAbilityType, MetaAbilityStats> sortedStats { get; private set;  }

	public static void ReadFromPlayFab()
    {
		sortedStats = new Dictionary<EAbilityType, MetaAbilityStats> ();

		List<ShopItemInfo> itemsInfoList = Singleton<ShopItems>.Instance.itemsInfoList;
        for (int i = 0; i < itemsInfoList.Count; ++i)
		{
			if (itemsInfoList[i].itemID.StartsWith("ABILITY_") && System.Enum.IsDefined(typeof(EAbilityType), itemsInfoList[i].itemClass)) 
			{
				int level;
                // The ID's last character is the step number, so ABILITY_FireballUpgrade3 fills
                // index 2. IDs with no trailing digit, such as the plain ABILITY_ item, fail
                // TryParse and are skipped.
                if (int.TryParse(itemsInfoList[i].itemID[itemsInfoList[i].itemID.Length - 1].ToString(), out level))
                {
                    --level;
					EAbilityType type = Helpers.ParseEnum<EAbilityType>(itemsInfoList[i].itemClass);
					if (!sortedStats.ContainsKey(type))
                    {
						sortedStats.Add(type, new MetaAbilityStats(type));
					}

                    sortedStats[type].costs[level] = itemsInfoList[i].currencyAmount;

                    string[] customDataSplit = itemsInfoList[i].customData.Split(new char[] { ',' });
                    // customData is either the upgrade value alone or the value plus a comma and a
                    // level requirement; without the second part the requirement stays 0.
                    sortedStats[type].upgrades[level] = int.Parse(customDataSplit[0]);

                    if(customDataSplit.Length > 1)
                    {
                        sortedStats[type].levelRequirements[level] = int.Parse(customDataSplit[1]);
                    }
                }
			}
		}
	}

}
