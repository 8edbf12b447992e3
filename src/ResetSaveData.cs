using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetSaveData : MonoBehaviour
{
	[SerializeField] string sceneToReload = "Splash";


	/// <summary>
	/// After deleting, the empty state is saved, then the persistent managers are shut down and the
	/// splash scene reloads so everything is rebuilt from the reset data.
	/// </summary>
	public void ResetData()
	{
		SplashScreen.ReturnToSplashScreen(true);
	}
}
