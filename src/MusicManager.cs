/*
 * Single music controller. Start applies the saved mute preference to the mixer's exposed Music
 * parameter and to AudioController's global volume. The public methods switch between the named
 * menu, gameplay, win and lose tracks. The mute preference is only read here, never written.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicManager : MonoBehaviour
{
    #region Singleton

    public static MusicManager instance;

    void Awake()
    {
        // A second instance throws, so the first one stays registered.
        if (instance != null)
        {
            throw new UnityException("Singleton instance already exists");
        }

        instance = this;
    }
    #endregion

    [SerializeField]
    private AudioMixer audioMixer;

    void Start()
    {
        // -90 silences the Music parameter and 0 restores it.
        audioMixer.SetFloat("Music", isMuted() ? -90f : 0f);
        if (!isMuted())
        {
            AudioController.SetGlobalVolume(100f);
        }
        else
        {
            AudioController.SetGlobalVolume(0f);
        }
    }

    public void MusicMainMenu()
    {       
        AudioController.Play("Music_Menu");
        AudioController.Stop("Music_Gameplay");
    }

    public void StopMainMenu()
    {
        AudioController.Stop("Music_Menu");
    }

    public void MusicGameplay()
    {
        AudioController.Stop("Music_Menu");
        AudioController.Play("Music_Gameplay");
    }

    public void MusicWin()
    {
        AudioController.Play("Music_Win");
        AudioController.Stop("Music_Gameplay");
    }

    public void MusicLose()
    {
        AudioController.Play("Music_Lose");
        AudioController.Stop("Music_Gameplay");
    }

    public void PlayMusic()
    {
        // Unmutes the mixer and global volume, then starts menu music only if it is not already
        // playing, so repeated calls do not restart it.
        audioMixer.SetFloat("Music", 0);
        AudioController.SetGlobalVolume(100);
        //if this is not currently playing, start the music
        if (!AudioController.IsPlaying("Music_Menu"))
        {
            AudioController.Play("Music_Menu");
        }
    }

    public void MuteMusic()
    {
        audioMixer.SetFloat("Music", -90f);
        AudioController.SetGlobalVolume(0);
    }

    public bool isMuted()
    {
        // Any stored value above zero counts as muted; a missing key means unmuted.
        return PlayerPrefs.GetInt("MusicMuted", 0) > 0;
    }
}
