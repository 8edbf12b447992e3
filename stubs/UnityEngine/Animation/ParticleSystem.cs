// Stand-in for Unity's UnityEngine.ParticleSystem and its modules: no particles are drawn; the system keeps its settings and its play/pause state, and a non-looping system stops by itself duration + startLifetime seconds after Play (playOnAwake starts it in its first frame).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public MinMaxCurve(float constant) { this.constant = constantMin = constantMax = constant; }
            public MinMaxCurve(float min, float max) { constant = constantMax = max; constantMin = min; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public MinMaxGradient(Color color) { this.color = colorMin = colorMax = color; }
            public MinMaxGradient(Color min, Color max) { color = colorMax = max; colorMin = min; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public bool playOnAwake { get { return m_System.m_PlayOnAwake; } set { m_System.m_PlayOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
            public MinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
            public MinMaxCurve gravityModifier { get { return m_System.m_GravityModifier; } set { m_System.m_GravityModifier = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }
            public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
        }

        float m_Duration = 5f;
        bool m_Loop = true, m_PlayOnAwake = true, m_EmissionEnabled = true;
        MinMaxCurve m_StartLifetime = 5f, m_GravityModifier;
        MinMaxGradient m_StartColor = Color.white;
        [System.NonSerialized] bool m_Playing, m_Paused, m_Awoken;
        [System.NonSerialized] float m_Elapsed;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { return !m_Playing; } }

        // Runs each frame for a live, active system; the first frame counts as its Awake (a copy starts unplayed, as Instantiate skips NonSerialized fields).
        internal override void EngineUpdate()
        {
            if (!m_Awoken) { m_Awoken = true; if (m_PlayOnAwake && !m_Playing) Play(false); }
            if (!m_Playing || m_Paused) return;
            m_Elapsed += Time.deltaTime;
            if (!m_Loop && m_Elapsed >= m_Duration + m_StartLifetime.constantMax) m_Playing = false;
        }

        ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren)) { ps.m_Awoken = true; if (!ps.m_Playing) ps.m_Elapsed = 0f; ps.m_Playing = true; ps.m_Paused = false; }
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (var ps in Systems(withChildren)) if (ps.m_Playing) ps.m_Paused = true; }
        public void Stop() { Stop(true); }
        /// <summary>
        /// Playing is cleared at once, so IsAlive turns false on the spot. Unity's Stop by default
        /// only stops emitting, and the system stays alive until its particles die.
        /// </summary>
        public void Stop(bool withChildren) { foreach (var ps in Systems(withChildren)) { ps.m_Playing = ps.m_Paused = false; ps.m_Elapsed = 0f; } }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            foreach (var ps in Systems(withChildren)) if (ps.m_Playing) return true;
            return false;
        }
    }
}
