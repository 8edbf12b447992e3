using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetSaveData : MonoBehaviour
{
	[SerializeField] string sceneToReload = "Splash";


	/// <summary>
	/// After deleting, the empty state is saved, then the scene reloads so everything is rebuilt
	/// from the reset data.
	/// </summary>
	public void ResetData()
	{
		SaveGameManager.DeleteSaveGame();
		SaveGameManager.Save();
		SceneManager.LoadScene(sceneToReload);
	}
}
