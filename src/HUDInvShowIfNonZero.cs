/*
 * Activates a target hierarchy while any listed currency has a positive balance and hides it
 * otherwise. It recomputes when enabled and on each inventory change that names a listed currency,
 * and it is subscribed only while enabled.
 */
using UnityEngine;

public class HUDInvShowIfNonZero : MonoBehaviour
{
    [SerializeField]
    private CurrencyTypes[] currencyType;

    [SerializeField]
    private GameObject hierarchyToToggle;

    void OnEnable()
    {
        UpdateHierarchy();

        SaveGameInventory.Instance.CurrencyChangedDelegate += OnCurrencyChanged;
    }

    private void UpdateHierarchy()
    {
        // An empty currency list leaves setting false, so the hierarchy stays hidden.
        bool setting = false;

        for (int i = 0; i < currencyType.Length; i++)
        {
            if (SaveGameInventory.Instance.GetCurrencyCount(currencyType[i]) > 0)
            {
                setting = true;
                break;
            }
        }

        hierarchyToToggle.SetActive(setting);
    }

    void OnDisable()
    {
        SaveGameInventory.Instance.CurrencyChangedDelegate -= OnCurrencyChanged;
    }

    void OnDestroy()
    {
        SaveGameInventory.Instance.CurrencyChangedDelegate -= OnCurrencyChanged;
    }

    private void OnCurrencyChanged(CurrencyTypes type, int newAmount)
    {
        if (Helpers.ArrayContains(currencyType, type))
        {
            UpdateHierarchy();
        }
    }
}
