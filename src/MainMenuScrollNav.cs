using UnityEngine;

/// <summary>
/// Holds notification icons for the main menu scroll navigation.
/// </summary>
public class MainMenuScrollNav : MonoBehaviour
{
  //! Notification icon for upgrades that requires referencing children
  public NotiIconWithChildren notiIconUpgrades;
  //! Notification icon for loadout that requires referencing children
  public NotiIconWithChildren notiIconLoadout;
}
