/*
 * Fills the Text on the same object with the version and build date constants on Awake, throwing
 * if there is no Text component.
 */
using UnityEngine;
using UnityEngine.UI;

public static class CurrentBundleVersion
{
    public static readonly string Version = "1.1.7";
    public static readonly string BuildDate = "2019-08-22";
}

public class VersionNumber : MonoBehaviour
{
	void Awake()
	{
		Text versionNumberText = this.GetComponent<Text>();
		if (versionNumberText == null) {
			throw new UnityException ("Could not find Text component attached to '" + this.gameObject.name + "'");
		}
		versionNumberText.text = "v" + CurrentBundleVersion.Version + " (" + CurrentBundleVersion.BuildDate + ")";
	}
}
