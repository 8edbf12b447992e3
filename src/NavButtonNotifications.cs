/*
 * Keeps the navigation bar's notification badges current. When enabled, it first moves the
 * currency display, then sets the achievement badge from unclaimed achievements and the KT badge
 * from KTManager.hasNewMsg. Other code can reach the update methods through instance, which each
 * Awake overwrites.
 */
using UnityEngine;
using UnityEngine.UI;

public class NavButtonNotifications : MonoBehaviour
{
	[SerializeField]
	private GameObject achievementNotification;

	[SerializeField]
	private GameObject friendsNotification;

	[SerializeField]
	private GameObject KTNotification;

	public static NavButtonNotifications instance;

	void Awake()
	{
		instance = this;
	}

	public void OnEnable()
	{
		UICurrencyController.instance.MoveObject( false );
		UpdateAchievementNotification();
		UpdateKTNotification(KTManager.hasNewMsg);
	}

	public void UpdateAchievementNotification()
	{
		achievementNotification.SetActive( AchievementManager.GetIfThereAreUnclaimedAchievements() );
	}

	public void UpdateFriendsNotification()
	{
	}

	public void UpdateKTNotification(bool isShow){
		KTNotification.SetActive (isShow);
	}
}
