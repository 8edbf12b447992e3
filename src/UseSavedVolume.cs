/*
 * Applies the saved mute flags to the mixer's Sfx and Music parameters at start, setting -90 when
 * muted and 0 otherwise; a missing flag counts as unmuted.
 */
using UnityEngine;
using UnityEngine.Audio;

public class UseSavedVolume : MonoBehaviour
{
    [SerializeField]
    private AudioMixer audioMixer;
    // Use this for initialization
    void Start()
    {
        bool sfxMuted = PlayfabPrefs.GetInt("SfxMuted", 0) > 0;
        audioMixer.SetFloat("Sfx", sfxMuted ? -90f : 0f);
        bool musicMuted = PlayfabPrefs.GetInt("MusicMuted", 0) > 0;
        audioMixer.SetFloat("Music", musicMuted ? -90f : 0f);
    }
}
