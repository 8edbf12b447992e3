using UnityEngine;

/// <summary>
/// Moves its object along direction every frame, in units per second.
/// </summary>
public class MoveInDirection : MonoBehaviour
{
    public Vector3 direction;

    void Update()
    {
        transform.position += direction * Time.deltaTime;
    }
}
