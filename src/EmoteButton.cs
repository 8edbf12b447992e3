/*
 * Switches one emote button on or off through Animator states and CanvasGroup interactivity, and
 * sends its emote id for the local player.
 */
using UnityEngine;


[RequireComponent (typeof (CanvasGroup), typeof (Animator))]
public class EmoteButton : MonoBehaviour
{
    CanvasGroup canvasGroup;
    Animator animator;
    [SerializeField] byte emote;


    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        animator = GetComponent<Animator>();
    }

    public void SetEnabled(bool a_enabled)
    {
        if (a_enabled)
        {
            animator.Play("On");
        }
        else
        {
            animator.Play("Off");
        }

        canvasGroup.interactable = a_enabled;
    }

    public void PlayEmote()
    {
        // While an emote is already playing, presses are dropped instead of queued.
        if (PlayerController.localInstance.isPlayingEmote) { return; }
        PlayerController.localInstance.RpcAddEmote(emote);
    }
}
