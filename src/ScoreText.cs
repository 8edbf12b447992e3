/*
 * Plays a score animation that can be held still for a fixed time when Freeze is called, then
 * destroys itself at the end. Freeze arms a countdown, FreezePoint pauses the animator if the
 * countdown is still running, and Update resumes it once the countdown drops below zero.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class ScoreText : MonoBehaviour
{
    public static ScoreText instance;
    [SerializeField]
    private float freezeDuration = 1.0f;

    private States state;
    private float timeUntilUnfreeze;

    private Animator animator;

    void Awake()
    {
        instance = this;
        animator = GetComponent<Animator>();
    }

    private void FreezePoint()
    {
        // With freezeDuration 1.0, a Freeze 0.3 s before this point leaves 0.7 s, so the animator
        // stops here for about that long.
        if (timeUntilUnfreeze > 0)
        {
            animator.speed = 0;
            state = States.FROZEN;
        }
        else
        {
            state = States.POST_FREEZE;
        }
    }

    private void AnimationFinished()
    {
        Destroy(gameObject);
    }

    public bool Freeze()
    {
        // Once past the freeze the call is refused and returns false; it can still re-arm the
        // timer while PRE_FREEZE or FROZEN.
        if (state == States.POST_FREEZE)
        {
            return false;
        }
        else
        {
            timeUntilUnfreeze = freezeDuration;
            return true;
        }
    }

    public void Update()
    {
        if (timeUntilUnfreeze > 0)
        {
            timeUntilUnfreeze -= Time.deltaTime;
            // The animator resumes only when the timer goes below zero, and FROZEN moves to
            // POST_FREEZE so later Freeze calls fail.
            if (timeUntilUnfreeze < 0)
            {
                animator.speed = 1;

                if (state == States.FROZEN)
                {
                    state = States.POST_FREEZE;
                }
            }
        }
    }

    private enum States
    {
        PRE_FREEZE, FROZEN, POST_FREEZE
    }
}
