/*
 * Opens the release notes panel through the panel manager.
 */
using UnityEngine;

public class ReleaseNotesButton : MonoBehaviour 
{
	public void ShowReleaseNotes()
	{
		PanelManager.Instance.EnableScreen(PanelID.ReleaseNotes);
	}
}
