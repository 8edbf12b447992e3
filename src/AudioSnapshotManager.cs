/*
 * Holds four mixer snapshots assigned in the inspector and exposes them through a static
 * singleton. Awake throws if a second instance wakes, so the first one stays registered.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioSnapshotManager : MonoBehaviour
{
    #region Singleton

    public static AudioSnapshotManager instance;

    void Awake()
    {
        if (instance != null)
        {
            throw new UnityException("Singleton instance already exists");
        }

        instance = this;
    }

    #endregion

    #region Params

    public AudioMixerSnapshot normal;
    public AudioMixerSnapshot killed;
    public AudioMixerSnapshot paused;
    public AudioMixerSnapshot stunned;

    #endregion
}
