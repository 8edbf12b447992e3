// Stand-in for Unity's UnityEngine.Animator and AnimationClip: no animation runs; parameters keep their values (a trigger stays set until reset), Play records the state that GetCurrentAnimatorStateInfo reports, and every layer plays one 30 fps clip.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    public sealed class AnimationClip : Object
    {
        public float frameRate { get; set; } = 30f;
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public bool IsName(string name) { return m_Name != null && (m_Name == name || m_Name.EndsWith("." + name)); }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Any name is accepted and a missing one reads as default, where Unity knows only its
        /// controller's parameters and warns that a parameter does not exist.
        /// </summary>
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        readonly Dictionary<int, string> m_States = new Dictionary<int, string>();
        AnimationClip m_Clip;

        public float speed { get; set; } = 1f;
        public AnimatorCullingMode cullingMode { get; set; }

        T Get<T>(string name) { return m_Params.TryGetValue(name, out var v) && v is T t ? t : default(T); }
        public void SetTrigger(string name) { m_Params[name] = true; }
        public void ResetTrigger(string name) { m_Params[name] = false; }
        public void SetBool(string name, bool value) { m_Params[name] = value; }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetFloat(string name, float value) { m_Params[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetInteger(string name, int value) { m_Params[name] = value; }
        public int GetInteger(string name) { return Get<int>(name); }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime) { m_States[layer < 0 ? 0 : layer] = stateName; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { m_States.TryGetValue(layerIndex, out var s); return new AnimatorStateInfo { m_Name = s }; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        /// <summary>
        /// The result is never empty, whatever the layer, while Unity gives an empty array for a
        /// state that has no motion.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (m_Clip == null) m_Clip = new AnimationClip();
            return new[] { new AnimatorClipInfo { clip = m_Clip } };
        }
    }
}
