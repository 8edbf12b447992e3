using UnityEngine;

/// <summary>
/// Lets a UI event or a script fire a set of screen transitions, e.g. (MoreMode, "On") to open a
/// screen or (TimeReward, "Off") to close one.
/// </summary>
public class PanelNotifier : MonoBehaviour
{
	[System.Serializable]
	public class PanelTransition
	{
		public PanelID panel;
		public string transition = "On";
	}

	public PanelTransition[] transitions = new PanelTransition[0];

	public void TransitionAll()
	{
		for (int i = 0; i < transitions.Length; i++)
		{
			PanelManager.Instance.Transition(transitions[i].panel, transitions[i].transition);
		}
	}
}
