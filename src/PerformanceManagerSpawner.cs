using UnityEngine;

/// <summary>
/// Samples the frame rate across scene loads; Resumed(false) starts or resumes sampling and
/// Resumed(true) pauses it, so AvgFPS holds the average of the sampled frames.
/// </summary>
public class PerformanceManagerSpawner : MonoBehaviour
{
    static PerformanceManagerSpawner s_instance;

    public static PerformanceManagerSpawner Instance
    {
        get
        {
            if (!s_instance)
            {
                new GameObject("PerformanceManagerSpawner").AddComponent<PerformanceManagerSpawner>();
            }
            return s_instance;
        }
    }

    bool sampling;
    int sampledFrames;
    float sampledTime;

    public float AvgFPS { get { return sampledTime > 0f ? sampledFrames / sampledTime : 0f; } }

    void Awake()
    {
        if (s_instance && s_instance != this)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Resumed(bool a_paused)
    {
        sampling = !a_paused;
    }

    void Update()
    {
        if (sampling)
        {
            sampledFrames++;
            sampledTime += Time.deltaTime;
        }
    }
}
