/*
 * Sets the localization language on press. The serialized CHS flag picks Chinese, otherwise
 * English.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using I2.Loc;

public class ToggleSelectLanguage : MonoBehaviour
{
    [SerializeField]
    private GameObject enabledHierarchy = null;
    [SerializeField]
    private GameObject disabledHierarchy = null;

    [SerializeField]
    bool CHS = false;
    private void OnEnable()
    {
    }


    public void OnButtonPressed()
    {
        // LocalizationManager is static, so this changes the language for the whole app.
        if(CHS)
        LocalizationManager.CurrentLanguage = "Chinese";
   else
        LocalizationManager.CurrentLanguage = "English";

    }


}
