using UnityEngine;

/// <summary>
/// Leaves one screen for another through PanelManager.SwitchToScreen.
/// </summary>
public class PanelSwitchNotifier : MonoBehaviour
{
	public PanelID from;
	public PanelID to;

	public void Switch()
	{
		PanelManager.Instance.SwitchToScreen(from, to);
	}
}
