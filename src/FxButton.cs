/*
 * Toggles the effects setting: OnEnable reads the stored flag, treating an unset value as on, and
 * shows the matching one of two hierarchies, while OnButtonPressed flips the flag, swaps the
 * hierarchies and saves 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class FxButton : MonoBehaviour
{
    #region public fields
    [SerializeField]
    private GameObject enabledHierarchy;
    [SerializeField]
    private GameObject disabledHierarchy;
    #endregion

    #region private field
    private bool FxEnabled = true;
    #endregion

    #region protected methods
    private void OnEnable()
    {
        FxEnabled = PlayfabPrefs.GetInt(StaticStrings.PlayerPrefsKeys.FxEnabled, 1) == 1;
        enabledHierarchy.SetActive(FxEnabled);
        disabledHierarchy.SetActive(!FxEnabled);
    }
    #endregion

    #region public methods
    public void OnButtonPressed()
    {
        FxEnabled = !FxEnabled;
        enabledHierarchy.SetActive(FxEnabled);
        disabledHierarchy.SetActive(!FxEnabled);
        PlayfabPrefs.SetInt(StaticStrings.PlayerPrefsKeys.FxEnabled, FxEnabled ? 1 : 0, true);
    }
    #endregion
}
