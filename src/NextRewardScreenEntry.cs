/*
 * Holds one reward entry's label and icon, which Populate sets together.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextRewardScreenEntry : MonoBehaviour
{
	[SerializeField]
	private Text entryName;
	[SerializeField]
	private Image entryIcon;

	public void Populate( string a_name, Sprite a_icon )
	{
		entryName.text = a_name;
		entryIcon.sprite = a_icon;
	}
}
