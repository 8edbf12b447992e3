using UnityEngine;

/// <summary>
/// Turns the menu player by dragging. It is the chest swipe without the chest change: the summed
/// drag stays as the turn until TimeBeforeReturning has passed, and then the player turns back.
/// </summary>
public class RotateMenuPlayer : RotateChest
{
    [SerializeField] private float degreesPerPixel = 0.5f;
    [SerializeField] private float turnSpeed = 10f;

    private Quaternion startRotation;

    void Awake()
    {
        startRotation = transform.localRotation;
    }

    protected override void ScrollChestType()
    {
    }

    void LateUpdate()
    {
        Quaternion target = startRotation * Quaternion.Euler(0f, targetX * degreesPerPixel, 0f);
        transform.localRotation = Quaternion.Slerp(transform.localRotation, target, turnSpeed * Time.deltaTime);
    }
}
