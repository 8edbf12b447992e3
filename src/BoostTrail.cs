/*
 * Drives a boost trail effect: ShowOrHide switches the main particle emission and, when showing,
 * restarts a set of burst objects. Update switches those bursts off again once a deadline on the
 * fixed-step clock has passed.
 */
using UnityEngine;

public class BoostTrail : MonoBehaviour
{
    [SerializeField] ParticleSystem mainPFX = null;
    [SerializeField] GameObject[] burstPFX = null;
    [SerializeField] float burstVisibleDuration = 1;

    /// <summary>
    /// Fixed-step time at which the bursts switch off; zero means no bursts are pending.
    /// </summary>
    float timeToDisableBursts = 0;

    public void ShowOrHide(bool a_show)
    {
        var emission = mainPFX.emission;
        emission.enabled = a_show;
        
        if (a_show)
        {
            for (int i = 0; i < burstPFX.Length; i++)
            {
                // A pending deadline means the bursts may still be on, so they are switched off
                // first and turning them on again restarts them.
                if (timeToDisableBursts != 0)
                {
                    burstPFX[i].SetActive(false);
                }
                burstPFX[i].SetActive(true);
            }
            // Example: shown at fixedTime 10 with a duration of 1, the bursts go off on the first
            // Update after 11. Hiding leaves a pending deadline in place.
            timeToDisableBursts = Time.fixedTime + burstVisibleDuration;
        }
    }

    void Update()
    {
        if (timeToDisableBursts != 0 && Time.fixedTime > timeToDisableBursts)
        {
            for (int i = 0; i < burstPFX.Length; i++)
            {
                burstPFX[i].SetActive(false);
            }
            timeToDisableBursts = 0;
        }
    }
} 
