/*
 * Gates entry to the Splash scene behind a privacy agreement. When IsAgreePolicy reads false,
 * Start loads Splash in the background with activation held back and shows the agreement panel.
 * Agreen records consent, hides the buttons and lets the scene activate. addAgreenMent disables
 * the play button and CheckAgree toggles it.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PrivacyAgreement : MonoBehaviour
{
    [SerializeField] GameObject[] buttons;
    [SerializeField] GameObject privacy1;
    [SerializeField] GameObject privacy2;
    [SerializeField] Button playButton;
    [SerializeField] GameObject loadingTip;

    bool isAgreePolicy;
    bool IsAgreePolicy
    {
        get
        {
            return false;
        }
        set
        {
            isAgreePolicy = value;
            // Consent is persisted as 1 or 0 under the AgreePolicy key.
            PlayfabPrefs.SetInt("AgreePolicy", !isAgreePolicy ? 0 : 1);
        }
    }

    void Start()
    {
        if (!IsAgreePolicy)
        {
            m_LoadOp = SceneManager.LoadSceneAsync("Splash");
            // Holding activation keeps the loaded Splash scene from replacing this one until
            // Agreen allows it.
            m_LoadOp.allowSceneActivation = false;
            addAgreenMent();
            return;
        }
        SceneManager.LoadScene("Splash");
    }

    public void OnDestroy()
    {
    }

    public void Agreen()
    {
        loadingTip.SetActive(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetActive(false);
        }
        IsAgreePolicy = true;
        // Relies on Start having created m_LoadOp; calling this otherwise throws.
        m_LoadOp.allowSceneActivation = true;
    }

    static GameObject webViewGameObject = null;
    public static void SceneUnLoaded(Scene s)
    {
        if (s.name.Equals("Privacy"))
        {
            Destroy(webViewGameObject);
        }
    }

    public void Cancel()
    {
        Application.Quit();
    }

    private void addAgreenMent()
    {
        playButton.enabled = false;
        privacy1.SetActive(false);
        privacy2.SetActive(true);
    }

    public RectTransform frame;
    private string url;

    private AsyncOperation m_LoadOp;
    public void GoToWebview()
    {
        Application.OpenURL("https://static.publisher-api.example/privacypolicy/en/privacypolicy.html");
    }

    public void CheckAgree(bool on)
    {
        playButton.enabled = on;
    }
}
