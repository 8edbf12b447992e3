/*
 * Turns the menu's 3D camera off while any instance is enabled. A shared static count of active
 * instances lets the camera come back only when the last one disables.
 */
using UnityEngine;

public class Disable3DCameraWhenActive : MonoBehaviour
{
    private static int disableCount = 0;

    void OnEnable()
    {
        if (MenuManager.instance == null)
        {
            Debug.LogWarning("MenuManager not active, not disabling 3D camera");
            return;
        }


        MenuManager.instance.Set3DCameraEnabled(false);
        disableCount++;
    }

    void OnDisable()
    {
        disableCount--;
        // Instances that skipped the increment because no MenuManager existed still decrement, so
        // the count is clamped at zero.
        if (disableCount < 0) disableCount = 0;
        if(disableCount == 0 && MenuManager.instance != null) MenuManager.instance.Set3DCameraEnabled(true);
    }
}
