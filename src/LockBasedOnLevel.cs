using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using dalratra;

//! Locks a button based on the players current level, with a DefaultVariables integer for the key
public class LockBasedOnLevel : MonoBehaviour
{
  #region Fields
  //! DefaultVariables int with the key that displays the required level. The value of 0 means no lock.
  [SerializeField]
  private string levelDefaultVariablesKey;
  //! The hierarchy to disable when unlocked
  [SerializeField]
  private GameObject lockedHierarchy;
  //! The hierarchy to disable when locked
  [SerializeField]
  private GameObject unlockedHierarchy;
  //! Used to display the level required to unlock this lock
  [SerializeField]
  private Text lockedLevel;
  //! If greater than or equal to 0, display a popup when first unlocked. This popup index will only be shown once
  [SerializeField]
  private int unlockedPopupDialogueIndex = -1;

  #endregion
  #region Methods

  //! Checks the lock each time the object is enabled
  void OnEnable()
  {
    // Runs each time the object is enabled, so the lock state is re-read whenever the button
    // reappears.
    StartCoroutine(DelayedEnable());
  }

  //! Enables after a frame. For some reason the text won't set right away.
  IEnumerator DelayedEnable()
  {
    yield return null;
    // The required level comes from DefaultVariables under the configured key.
    int arenaLevel = DefaultVariables.Instance.GetInt(levelDefaultVariablesKey);

    int currentLevel = PlayerProfile.GetStatInt(PlayerProfileStats.Level);
    // Reaching exactly the required level counts as unlocked.
    bool isLocked = currentLevel < arenaLevel;
    unlockedHierarchy.SetActive(!isLocked);
    lockedHierarchy.SetActive(isLocked);
    if (isLocked)
    {
      // The level text is only written while locked.
      lockedLevel.text = arenaLevel.ToString();
    }
    else
    {
      // The "shown" flag is stored per popup index. Two locks sharing an index therefore show the
      // popup only once between them.
      if (unlockedPopupDialogueIndex >= 0 && PlayfabPrefs.GetInt(
          StaticStrings.VariablesKeys.firstTimeUnlockShown + unlockedPopupDialogueIndex, 0) == 0)
      {
        // The flag is set before the popup is shown, so it is never displayed twice even if
        // showing it fails.
        PlayfabPrefs.SetInt(StaticStrings.VariablesKeys.firstTimeUnlockShown + unlockedPopupDialogueIndex.ToString(), 1);
        GenericPopupTextStats.Instance.DisplayPopupFromIndex(
            unlockedPopupDialogueIndex, PopupWindowContainer.PopupIDs.SingleOptionWithBuyPFX);
      }
    }
  }

  #endregion
}
