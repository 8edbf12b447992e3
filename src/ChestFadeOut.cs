using System.Collections;
using UnityEngine;

/// <summary>
/// Fade over the 3D chest view. The instance is kept while the object is hidden, so the chest
/// screen can show it again.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class ChestFadeOut : MonoBehaviour
{
    public static ChestFadeOut instance;

    [SerializeField] private float fadeDuration = 0.3f;

    private CanvasGroup canvasGroup;

    void Awake()
    {
        instance = this;
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0f;
    }

    /// <summary>
    /// Fades the chest view to black, leaves the chest screen for a_target and clears the fade.
    /// </summary>
    public void FadeOutChest(PanelID a_target)
    {
        StartCoroutine(FadeOut(a_target));
    }

    IEnumerator FadeOut(PanelID a_target)
    {
        float startTime = Time.time;
        while (Time.time < startTime + fadeDuration)
        {
            canvasGroup.alpha = (Time.time - startTime) / fadeDuration;
            yield return null;
        }
        canvasGroup.alpha = 1f;
        PanelManager.Instance.SwitchToScreen(PanelID.Chest, a_target);
        canvasGroup.alpha = 0f;
    }
}
