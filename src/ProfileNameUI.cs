/*
 * Fills the attached Text with the account display name once on Awake and exposes it through a
 * static instance.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ProfileNameUI : MonoBehaviour
{
	public static ProfileNameUI instance;

	internal Text nameText;


	void Awake()
	{
		instance = this;

		nameText = GetComponent<Text>();
		nameText.text = SaveGameBase<SaveGameAccountInfo>.Instance.DisplayName;
	}
}
