/*
 * Opens and closes a set of emote buttons together, and closes the set on its own after a set
 * time.
 */
using UnityEngine;
using UnityEngine.UI;


public class EmoteMenuButton : MonoBehaviour
{
    [SerializeField] EmoteButton[] emoteButtons;
    [SerializeField] float timeBeforeAutoClosingMenu;
    float closeTime;
    bool emoteButtonsEnabled = true;
    public static EmoteMenuButton instance;


    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The flag starts true, so this first toggle closes the menu at startup.
        ToggleEmoteButtons();
    }

    void Update()
    {
        if (!emoteButtonsEnabled) return;
        if (Time.time > closeTime)
        {
            ToggleEmoteButtons();
        }
    }

    public void ToggleEmoteButtons()
    {
        // The close time is reset on every toggle. Update only checks it while the buttons are
        // open, so it counts from the moment the menu opens.
        closeTime = Time.time + timeBeforeAutoClosingMenu;
        emoteButtonsEnabled = !emoteButtonsEnabled;
        for(int i = 0; i < emoteButtons.Length; i++)
        {
            emoteButtons[i].SetEnabled(emoteButtonsEnabled);
        }
    }
}
