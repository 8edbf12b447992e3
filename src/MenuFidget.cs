/*
 * Plays random idle fidgets while PhotonGameController is ready for a fight or in pre-game. It
 * counts down a random interval, then sets the fidget number and the trigger on the Animator. When
 * none of those states holds, the component disables itself.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class MenuFidget : MonoBehaviour
{
    public string fidgetParamName = "Fidgets";
    public string fidgetTriggerName = "FidgetTrigger";
    public float minRandTimeBetweenFidgets;
    public float maxRandTimeBetweenFidgets;
    public int numberOfFidgets = 4;
    float timeUntilPlayFidget;

    Animator animator;

    void Awake()
    {
        timeUntilPlayFidget = Random.Range(minRandTimeBetweenFidgets, maxRandTimeBetweenFidgets);
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (PhotonGameController.instance.isReadyForFight ||
            PhotonGameController.instance.isInPreGame ||
            PhotonGameController.instance.isInPreGameAlmostEnded)
        {
            timeUntilPlayFidget = timeUntilPlayFidget - Time.deltaTime;
            if (timeUntilPlayFidget <= 0)
            {
                timeUntilPlayFidget = Random.Range(minRandTimeBetweenFidgets, maxRandTimeBetweenFidgets);
                // Integer Random.Range excludes its maximum, so a numberOfFidgets of 4 picks 1 to
                // 4.
                int randomFidget = Random.Range(1, numberOfFidgets + 1);
                animator.SetFloat(fidgetParamName, randomFidget);
                animator.SetTrigger(fidgetTriggerName);
            }
        }
        else
        {
            enabled = false;
        }
    }
}
