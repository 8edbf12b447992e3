using UnityEngine;

/// <summary>
/// Marks the root of one screen. Enabling it through PanelManager also enables otherPanelsToShow.
/// </summary>
public class Panel : MonoBehaviour
{
	public PanelID id;

	public PanelID[] otherPanelsToShow = new PanelID[0];
}
