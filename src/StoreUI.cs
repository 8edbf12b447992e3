/*
 * Disables the currency controller's buttons while this store view is enabled, and restores them
 * when it is disabled.
 */
using UnityEngine;

public class StoreUI : MonoBehaviour
{
    private void OnEnable()
    {
        UICurrencyController.instance.SetButtonsEnabled(false);
    }

    private void OnDisable()
    {
        UICurrencyController.instance.SetButtonsEnabled(true);
    }
}
