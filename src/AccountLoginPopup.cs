using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The account form on the AccountLoginPopup screen of the splash scene. SplashScreen sets
/// instance. Submitting saves the details to the local account.
/// </summary>
public class AccountLoginPopup : MonoBehaviour
{
	public static AccountLoginPopup instance;

	[SerializeField] InputField userNameField;
	[SerializeField] InputField displayNameField;
	[SerializeField] InputField passwordField;
	[SerializeField] InputField emailField;

	public void Submit()
	{
		PlayfabManager.instance.AddDetailsToAccount(userNameField.text, displayNameField.text, passwordField.text, emailField.text);
	}
}
