/*
 * Shows a kill count on its Text, starting at "0"; UpdateKillCount replaces the value.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class KillCountUI : MonoBehaviour
{
	private Text text;

	public static KillCountUI instance;

	private void Awake()
	{
		instance = this;
		text = GetComponent<Text>();
		text.text = "0";
	}

	public void UpdateKillCount(int a_newKills)
	{
		text.text = a_newKills.ToString();
	}
}
