using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the idle bob of up to maxNPCs pellets from one Update instead of an animator each.
/// Pooled pellets are registered again on reuse and keep their first entry.
/// </summary>
public class NPCAnimationManager : MonoBehaviour
{
    public static NPCAnimationManager instance;

    [SerializeField] float minIdleSpeed = 2f;
    [SerializeField] float maxIdleSpeed = 4f;
    [SerializeField] float scaleAmplitude = 0.05f;

    class AnimatedTarget
    {
        public Transform transform;
        public Vector3 baseScale;
        public float phase;
        public float speed;
    }

    readonly List<AnimatedTarget> targets = new List<AnimatedTarget>();
    uint maxNPCs;

    void Awake()
    {
        instance = this;
    }

    public void Initialise(uint a_maxNPCs)
    {
        maxNPCs = a_maxNPCs;
        targets.Clear();
    }

    public void OnNPCSpawned(Transform a_animScaleTarget)
    {
        targets.RemoveAll(t => !t.transform);
        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i].transform == a_animScaleTarget)
            {
                return;
            }
        }
        // Without Initialise the limit is 0, so nothing is animated.
        if (targets.Count >= maxNPCs)
        {
            return;
        }
        targets.Add(new AnimatedTarget
        {
            transform = a_animScaleTarget,
            baseScale = a_animScaleTarget.localScale,
            phase = Random.value * Mathf.PI * 2f,
            speed = Random.Range(minIdleSpeed, maxIdleSpeed)
        });
    }

    void Update()
    {
        float time = Time.time;
        for (int i = 0; i < targets.Count; i++)
        {
            AnimatedTarget t = targets[i];
            if (!t.transform || !t.transform.gameObject.activeInHierarchy)
            {
                continue;
            }
            t.transform.localScale = t.baseScale * (1f + scaleAmplitude * Mathf.Sin(t.phase + time * t.speed));
        }
    }
}
