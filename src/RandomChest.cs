using UnityEngine;

/// <summary>
/// The random chest drop shown on the end-of-round screen; it is hidden when the screen opens.
/// </summary>
public class RandomChest : MonoBehaviour
{
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
