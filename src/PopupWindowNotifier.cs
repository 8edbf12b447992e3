/*
 * Has the menu popup controller show or queue the popup chosen by popupId.
 */
using UnityEngine;

public class PopupWindowNotifier : MonoBehaviour
{
	public PopupWindowContainer.PopupIDs popupId;


	public void ShowPopup()
	{
		MenuManager.instance.popupController.PopupOrQueue(popupId);
	}
}
