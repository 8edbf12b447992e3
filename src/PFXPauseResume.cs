/*
 * Pauses a particle system a set time after the object is enabled and can resume it later, timed
 * with fixed time. A zero in either timer means nothing is pending.
 */
using UnityEngine;

public class PFXPauseResume : MonoBehaviour
{
    #region Fields (5) 

    [SerializeField]
    private bool pauseChildren = true;

    [SerializeField]
    private ParticleSystem pfxToPause;

    [SerializeField]
    private float pauseTime = 1.0f;

    public float pauseDuration = 3.0f;

    public float pfxDuration;

    private float timeToPause;

    private float timeToUnpause;

    #endregion Fields 

    #region Methods (2) 

    // Private Methods (2) 

    private void OnEnable()
    {
        timeToPause = Time.fixedTime + pauseTime;
    }

    private void Update()
    {
        if (timeToPause != 0 && Time.fixedTime > timeToPause)
        {
            pfxToPause.Pause(pauseChildren);
            timeToPause = 0;

            if (pauseDuration > 0)
            {
                // Enabled at 10 with pauseTime 1 and pauseDuration 3, it pauses after 11 and
                // resumes after 14; a duration of zero or less leaves it paused.
                timeToUnpause = Time.fixedTime + pauseDuration;
            }
        }
        else if (timeToUnpause != 0 && Time.fixedTime > timeToUnpause)
        {
            pfxToPause.Play(pauseChildren);
            timeToUnpause = 0;
        }
    }

    #endregion Methods 
}
