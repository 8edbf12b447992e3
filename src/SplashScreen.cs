/*
 * Drives the splash scene. On wake it registers itself as the shared instance and starts the
 * network time fetch. On start it links the login popup, begins initialisation and plays menu
 * music. Every frame it eases the loading bar toward the load percent reported by PlayfabManager.
 * The static ReturnToSplashScreen tears down the persistent managers and reloads this scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The main splash script that drives it
/// </summary>
public class SplashScreen : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Slider loadingBar;

    [Range(0.0001f, 1)]
    [SerializeField]
    private float inverseLerpSpeed;

    public PopupWindowUI popupUI;

    #region Singleton
    public static SplashScreen instance;
    #endregion

    private void Awake()
    {
        instance = this;
        StartCoroutine(Global.instance.getNetTime());
    }

    private void Start()
    {
		AccountLoginPopup.instance = PanelManager.Instance.panels[(int)PanelID.AccountLoginPopup].GetComponent<AccountLoginPopup>();
		PlayfabManager.instance.Initialise();
        MusicManager.instance.MusicMainMenu();
    }

    private void Update()
    {
        // Frame-rate independent easing: each frame closes 1 - inverseLerpSpeed^deltaTime of the
        // gap, so after one second only inverseLerpSpeed of the gap remains. With 0.01 and
        // deltaTime 0.5 the step is 1 - 0.1 = 0.9. At 1 the factor is 0 and the bar never moves.
        loadingBar.value = Mathf.Lerp(loadingBar.value, PlayfabManager.instance.loadPercent, 1 - Mathf.Pow(inverseLerpSpeed, Time.deltaTime));
    }

    public float loadPercent
    {
        get
        {
            // With no bar assigned, loading reports as finished (1).
            if (!loadingBar)
                return 1;

            return loadingBar.value;
        }
    }

    public static void ReturnToSplashScreen(bool a_logout)
    {
        Destroy(PhotonNetworkManager.instance.gameObject);

        Destroy(MusicManager.instance.gameObject);
        Destroy(AudioSnapshotManager.instance.gameObject);

        AudioObject[] leftoverAudioObjects = FindObjectsOfType<AudioObject>();
        for (int i = 0; i < leftoverAudioObjects.Length; ++i)
        {
            Destroy(leftoverAudioObjects[i].gameObject);
        }

        // Static references are cleared by hand because Destroy does not null static fields and
        // only takes effect later.
        PhotonNetworkManager.instance = null;

        Destroy(Global.instance.gameObject);
        Destroy(PlayfabManager.instance.gameObject);

        Global.instance = null;
        instance = null;
        dalratra.Singletons.ForgetAll();

        if(a_logout)
        {
            // On logout the save is deleted and then saved, so whatever state DeleteSaveGame
            // leaves is written out before the reload.
            SaveGameManager.DeleteSaveGame();
            SaveGameManager.Save();
        }

        SceneManager.LoadScene("Splash");
    }
}
