// Stand-in for Unity's UnityEngine audio (AudioSource) and UnityEngine.Audio (AudioMixer, AudioMixerSnapshot): no sound; sources keep their play state, mixers keep the exposed parameters set on them (unset ones read 0 dB).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }
        public bool GetFloat(string name, out float value) { m_Params.TryGetValue(name, out value); return true; }
    }

    public class AudioMixerSnapshot : Object
    {
        public void TransitionTo(float timeToReach) { }
    }
}
