using UnityEngine;

/// <summary>
/// The subscription view: the offer while the player is not subscribed, the active state while the
/// saved subscription has not expired. Redrawn when shown and after each subscription query.
/// </summary>
public class Subscription : MonoBehaviour
{
    public static Subscription Instance;

    [SerializeField] private GameObject subscribeHierarchy;
    [SerializeField] private GameObject subscribedHierarchy;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        RefreshUI();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void RefreshUI()
    {
        bool subscribed = SaveGameManager.isPurchaseSubscription;
        subscribeHierarchy.SetActive(!subscribed);
        subscribedHierarchy.SetActive(subscribed);
    }
}
