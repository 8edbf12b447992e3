using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One "you killed" line of the kill streak popup, removed after its display time.
/// </summary>
public class YouKilledEntry : MonoBehaviour
{
    public new Text name;

    public void RemoveAfterTime(float a_time)
    {
        Destroy(gameObject, a_time);
    }
}
