/*
 * Shows one popup container at a time and ties showing, hiding and visibility checks to the Popups
 * panel.
 */
using UnityEngine;

public class PopupWindowUI : PopupMessageBase 
{
	PopupWindowContainer[] popups;

	internal PopupWindowContainer.PopupIDs? lastPopupType = null;

	/// <summary>
	/// Activates every container whose id matches and deactivates the rest; returns the last match,
	/// or null if no id matches.
	/// </summary>
	protected override PopupWindowContainer ShowContainer(PopupWindowContainer.PopupIDs _popupId)
	{
		PopupWindowContainer container = null;

		// Cached on first use; the true flag includes inactive children, which the hidden
		// containers are.
		if(popups == null)
		{
			popups = GetComponentsInChildren<PopupWindowContainer>(true);
		}

		for(int i=0; i<popups.Length; i++)
		{
			PopupWindowContainer thisContainer = popups[i];

			if(thisContainer.popupId == _popupId)
			{
				thisContainer.gameObject.SetActive(true);

				container = thisContainer;
			}
			else
			{
				thisContainer.gameObject.SetActive(false);
			}
		}

		lastPopupType = _popupId;

		return container;
	}

	protected override void Show()
	{
		PanelManager.Instance.EnableScreen(PanelID.Popups);
	}

	protected override void Hide()
	{
		PanelManager.Instance.DisableScreen(PanelID.Popups);
	}

	protected override bool IsShowing()
	{
		return PanelManager.Instance.IsScreenEnabled(PanelID.Popups);
	}
}
