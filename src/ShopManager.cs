/*
 * Applies shop purchases directly to the saved inventory. PurchaseItem adds the configured item,
 * and PurchaseShopBunldes looks an id up first in the bundle table and then in the item table.
 * Both report their outcome through a callback.
 */
using UnityEngine;
using dalratra;
using Yodo1JSON;

public class ShopManager : Singleton<ShopManager>
{
    public void PurchaseItem(string itemID, System.Action<bool, string> callback)
    {
        bool result = true;
        if (result)
        {
            ShopItemInfo entryInfo = Singleton<ShopItems>.Instance.GetShopItemInfo(itemID);
            SaveGameBase<SaveGameInventory>.Instance.AddItem(entryInfo);
        }
        callback.Invoke(result, "errorMsg");
    }

    public void PurchaseShopBunldes(string _bundleID, System.Action<bool, string> callback)
    {
        if (Singleton<ShopBundles>.Instance.bunldesDic.ContainsKey(_bundleID))
        {
            ShopBundleInfo _parseBundle = Singleton<ShopBundles>.Instance.bunldesDic[_bundleID];
            // The configured content type must be a CurrencyTypes name, or Enum.Parse throws.
            SaveGameBase<SaveGameInventory>.Instance.AddCurrency((CurrencyTypes)System.Enum.Parse(typeof(CurrencyTypes),
                _parseBundle.bundleContentType), _parseBundle.bundleContentAmount);

            if (!string.IsNullOrEmpty(_parseBundle.currency))
            {
                // The price is taken by adding a negative amount; for example, a currencyAmount of
                // 50 becomes AddCurrency(type, -50). An empty currency string means nothing is
                // charged.
                SaveGameBase<SaveGameInventory>.Instance.AddCurrency((CurrencyTypes)System.Enum.Parse(typeof(CurrencyTypes),
                    _parseBundle.currency), -_parseBundle.currencyAmount);
            }
            callback.Invoke(true, "");
            return;
        }
        // An id missing from the bundle table is then tried as a single shop item.
        Debug.Log("bundle ID not exist in SHOP_BUNDLE: " + _bundleID);

        if (Singleton<ShopItems>.Instance.itemsInfoDic.ContainsKey(_bundleID))
        {
            ShopItemInfo _parseItem = Singleton<ShopItems>.Instance.itemsInfoDic[_bundleID];
            SaveGameBase<SaveGameInventory>.Instance.AddItem(_parseItem);
            if (!string.IsNullOrEmpty(_parseItem.currency))
            {
                SaveGameBase<SaveGameInventory>.Instance.AddCurrency((CurrencyTypes)System.Enum.Parse(typeof(CurrencyTypes),
                    _parseItem.currency), -_parseItem.currencyAmount);
            }
            callback.Invoke(true, "");
        }
        else
        {
            Debug.Log("bundle ID not exist in SHOP_ITEMS: " + _bundleID);
            // An id found in neither table is reported as a failure.
            callback.Invoke(false, "errorMsg");
        }
    }
}
