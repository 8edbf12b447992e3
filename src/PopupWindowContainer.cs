using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One popup layout under PopupWindowUI. PopupMessageBase fills its texts and wires its buttons;
/// a missing text or button is simply not used.
/// </summary>
public class PopupWindowContainer : MonoBehaviour
{
	public enum PopupIDs
	{
		Default,
		SingleOption,
		LongSingleOption,
		SingleOptionGreenButton,
		SingleOptionWithBuyPFX,
		WithModel,
	}

	public PopupIDs popupId;

	public Text titleText;
	public Image icon;
	public Text messageText;
	public Text buttonText;

	/// <summary>
	/// Runs the popup's confirm callback; the only button of single-option layouts.
	/// </summary>
	public Button confirmButton;

	/// <summary>
	/// Runs the popup's cancel callback.
	/// </summary>
	public Button cancelButton;

	/// <summary>
	/// WithModel only: spawns the preview model handed to the popup's model callback.
	/// </summary>
	public SpawnObjectOnCreate modelSpawner;
}
