/*
 * Toggles haptic feedback. On enable it reads the stored flag, which defaults to on, and shows the
 * matching hierarchy. Each press flips the flag, saves it as 1 or 0, and copies it to whichever
 * CameraShake instances exist. When the flag turns on, the press also vibrates once for the
 * configured number of milliseconds.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using dalratra;

public class ToggleHapticFeedbackButton : MonoBehaviour
{
    [SerializeField]
    private GameObject enabledHierarchy = null;
    [SerializeField]
    private GameObject disabledHierarchy = null;

    private bool hapticFeedbackEnabled = true;

    private void OnEnable()
    {
        // Any stored value other than 1 counts as disabled.
        hapticFeedbackEnabled = PlayfabPrefs.GetInt(StaticStrings.PlayerPrefsKeys.hapticFeedbackEnabled, 1) == 1;

        enabledHierarchy.SetActive(hapticFeedbackEnabled);
        disabledHierarchy.SetActive(!hapticFeedbackEnabled);
    }


    public void OnButtonPressed()
    {
        hapticFeedbackEnabled = !hapticFeedbackEnabled;

        enabledHierarchy.SetActive(hapticFeedbackEnabled);
        disabledHierarchy.SetActive(!hapticFeedbackEnabled);

        PlayfabPrefs.SetInt(StaticStrings.PlayerPrefsKeys.hapticFeedbackEnabled, hapticFeedbackEnabled ? 1 : 0);
        if (CameraShake.instance)
            CameraShake.instance.hapticFeedbackEnabled = hapticFeedbackEnabled;
        if (CameraShake.pregameInstance)
            CameraShake.pregameInstance.hapticFeedbackEnabled = hapticFeedbackEnabled;

        if (hapticFeedbackEnabled)
        {
            Vibration.Vibrate(DefaultVariables.Instance.GetInt(StaticStrings.VariablesKeys.hapticFeedbackToggleFeedbackMs));
        }
    }


}
