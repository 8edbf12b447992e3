using UnityEngine;

public class UIFriendsloading : MonoBehaviour
{

    private float m_speed = 450f;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Spins the loading icon at 450 degrees per second, independent of frame rate.
        transform.Rotate(0, 0, m_speed * Time.deltaTime);
    }
}
