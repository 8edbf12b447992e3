using UnityEngine;

/// <summary>
/// One per scene. Shows and hides the screens under it; panels[(int)id] is the Panel with that id,
/// or null when this scene has no such screen, and calls for a missing screen do nothing.
/// </summary>
public class PanelManager : MonoBehaviour
{
	public static PanelManager Instance;

	public Panel[] panels;

	const string transitionOn = "On";
	const string transitionOff = "Off";

	void Awake()
	{
		Instance = this;

		// Inactive screens are included, since most start hidden.
		panels = new Panel[System.Enum.GetValues(typeof(PanelID)).Length];
		Panel[] found = GetComponentsInChildren<Panel>(true);
		for (int i = 0; i < found.Length; i++)
		{
			panels[(int)found[i].id] = found[i];
		}
	}

	/// <summary>
	/// Additive: other screens stay as they are, and the screen's companions are shown with it.
	/// </summary>
	public void EnableScreen(PanelID _id)
	{
		Transition(_id, transitionOn);
	}

	public void DisableScreen(PanelID _id)
	{
		Transition(_id, transitionOff);
	}

	public void EnableScreenInstant(PanelID _id)
	{
		SetScreen(_id, true, null);
	}

	public void DisableScreenInstant(PanelID _id)
	{
		SetScreen(_id, false, null);
	}

	public bool IsScreenEnabled(PanelID _id)
	{
		Panel panel = panels[(int)_id];
		return panel != null && panel.gameObject.activeInHierarchy;
	}

	public void SwitchToScreen(PanelID _from, PanelID _to)
	{
		DisableScreen(_from);
		EnableScreen(_to);
	}

	/// <summary>
	/// "Off" hides the screen; any other transition shows it and plays that state on its animator.
	/// </summary>
	public void Transition(PanelID _id, string _transition)
	{
		SetScreen(_id, _transition != transitionOff, _transition);
	}

	void SetScreen(PanelID _id, bool _enable, string _transition)
	{
		Panel panel = panels[(int)_id];
		if (panel == null)
		{
			return;
		}

		panel.gameObject.SetActive(_enable);

		if (_enable)
		{
			Animator animator = panel.GetComponent<Animator>();
			if (_transition != null && animator)
			{
				animator.Play(_transition);
			}

			// The companion list is read now, so changes made at runtime take effect.
			for (int i = 0; i < panel.otherPanelsToShow.Length; i++)
			{
				SetScreen(panel.otherPanelsToShow[i], true, _transition);
			}
		}
	}
}
