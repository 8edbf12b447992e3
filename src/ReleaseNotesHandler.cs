using UnityEngine;

public class ReleaseNotesHandler : MonoBehaviour
{
	const string playerPrefsKeyReleaseNotes = "ReleaseNotesShown";
	

	public void ShowReleaseNotesIfNecessary()
	{
		// don't show release notes if first time startup
		if(PlayerProfile.GetStatInt(PlayerProfileStats.HasPlayedTutorial, 0) < 4)
		{
			SetReleaseNotesShown();
			return;
		}


		// don't show release notes if currently in game or transition screen
		if(PanelManager.Instance.panels[(int)PanelID.Reconnecting].gameObject.activeSelf || 
			PanelManager.Instance.panels[(int)PanelID.Pregame].gameObject.activeSelf || 
			PanelManager.Instance.panels[(int)PanelID.HUD].gameObject.activeSelf)
		{
			return;
		}


		// Shows the notes once per build date, until SetReleaseNotesShown saves that date.
		if(PlayfabPrefs.GetString(playerPrefsKeyReleaseNotes) != CurrentBundleVersion.BuildDate)
		{
			PanelManager.Instance.EnableScreen(PanelID.ReleaseNotes);
		}
	}

	public void SetReleaseNotesShown()
	{
		PlayfabPrefs.SetString(playerPrefsKeyReleaseNotes, CurrentBundleVersion.BuildDate);
		PlayfabPrefs.SaveToPlayfab();
	}
}
