/*
 * Builds the daily store offer from the DailyStoreStats sheet as four parts: a pack, an ad offer,
 * a coin offer and a gem offer. Each part is a DailyStoreElementStat whose comma-separated item
 * IDs are resolved into ShopItemInfo entries through the ShopItems singleton, so ShopItems is
 * queried during Load. GetStatByType then returns one of the four parts by purchase type.
 */
using System;
using dalratra;
using UnityEngine;

public class DailyStoreStats : Singleton<DailyStoreStats>
{
    private enum Column
    {
        PackID,
        PackPrice,
        AdItems,
        AdName,
        AdPrice,
        CoinItems,
        CoinName,
        CoinPrice,
        GemItems,
        GemName,
        GemPrice,
        MAX
    }
    Config m_config;
    public DailyStoreStat todaysStore;
    public void Load(bool a_forceUpdateFromGoogle)
    {
        m_config = new Config("YOUR_SPREADSHEET_ID", "DailyStoreStats");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }

    void InitValues()
    {
        // The row count comes from the first dimension of csvData. The loop starts at row 0,
        // unlike the sheets here that start at row 1.
        int totalRows = m_config.csvData.GetLength(0);
        for(int i = 0; i < totalRows; i++)
        {
            DailyStoreElementStat packStat = new DailyStoreElementStat(
                m_config.GetString(i,Column.PackID),
                m_config.GetString(i, Column.PackID),
                m_config.GetInt(i,Column.PackPrice));
            
            DailyStoreElementStat AdStat = new DailyStoreElementStat(
                m_config.GetString(i,Column.AdItems),
                m_config.GetString(i,Column.AdName),
                m_config.GetInt(i,Column.AdPrice)
            );
            DailyStoreElementStat CoinStat = new DailyStoreElementStat(
                m_config.GetString(i,Column.CoinItems),
                m_config.GetString(i,Column.CoinName),
                m_config.GetInt(i,Column.CoinPrice)
            );
            DailyStoreElementStat GemStat = new DailyStoreElementStat(
                m_config.GetString(i, Column.GemItems),
                m_config.GetString(i, Column.GemName),
                m_config.GetInt(i, Column.GemPrice)
            );
            // Each pass replaces todaysStore, so after the loop it holds the offers built from the
            // last row only. With zero rows it keeps its previous value, which is null on the
            // first load.
            todaysStore = new DailyStoreStat(packStat,AdStat,CoinStat,GemStat);
        }

    }

    public class DailyStoreElementStat
    {
        public ShopItemInfo[] items;
        public string name;
        public string description;
        public int price;

        /// <summary>
        /// Splits the ID string on commas and trims each part before the lookup, so "a, b" yields
        /// two items looked up as "a" and "b". The items array keeps the order of the IDs.
        /// </summary>
        public DailyStoreElementStat(string a_ItemID, string a_name, int a_price, string a_description = ""){
            string[] IDs = a_ItemID.Split(',');
            items = new ShopItemInfo[IDs.Length];
            for (int i = 0; i < IDs.Length; i++) {
                items[i] = Singleton<ShopItems>.Instance.GetShopItemInfo(IDs[i].Trim());
            }
            name = a_name;
            description = a_description;
            price = a_price;
        } 
    }

    public class DailyStoreStat
    {
        public DailyStoreElementStat pack;
        public DailyStoreElementStat ad;
        public DailyStoreElementStat coin;
        public DailyStoreElementStat gem;

        public DailyStoreStat(DailyStoreElementStat pack,
        DailyStoreElementStat ad, 
        DailyStoreElementStat coin, 
        DailyStoreElementStat gem)
        {
            this.pack = pack;
            this.ad = ad;
            this.coin = coin;
            this.gem = gem;
        }

        /// <summary>
        /// Returns null for any purchase type not in the switch, so callers must handle a missing
        /// offer.
        /// </summary>
        public DailyStoreElementStat GetStatByType(DailyStore.DailyStorePurchaseType a_type)
        {
            switch (a_type)
            {
                case DailyStore.DailyStorePurchaseType.PACK:
                    return pack;
                case DailyStore.DailyStorePurchaseType.AD:
                    return ad;
                case DailyStore.DailyStorePurchaseType.COIN:
                    return coin;
                case DailyStore.DailyStorePurchaseType.GEM:
                    return gem;
            }

            return null;
        }
    }
}
