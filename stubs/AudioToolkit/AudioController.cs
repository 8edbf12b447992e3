// Stand-in for the audio toolkit (AudioController, AudioItem, AudioObject): plays nothing; keeps the global volume and which audio ids are playing until stopped.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
    static readonly HashSet<string> playing = new HashSet<string>();
    static readonly Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();
    static float globalVolume = 1f;

    public static void Play(string audioId) => playing.Add(audioId);
    public static void Play(string audioId, Vector3 worldPosition) => playing.Add(audioId);
    public static void Stop(string audioId) => playing.Remove(audioId);
    public static bool IsPlaying(string audioId) => playing.Contains(audioId);
    public static void SetGlobalVolume(float volume) => globalVolume = volume;
    public static float GetGlobalVolume() => globalVolume;

    public static AudioItem GetAudioItem(string audioId)
    {
        if (!items.TryGetValue(audioId, out AudioItem item)) items[audioId] = item = new AudioItem();
        return item;
    }
}

public class AudioItem
{
    public int _lastChosen = -1;
}

public class AudioObject : MonoBehaviour
{
}
