/*
 * Every refreshFrequency seconds, writes a millisecond value to the label and shows one of three
 * speed groups for its band. It switches groups only when the band changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetworkPingIndicator : MonoBehaviour
{
	private enum Speeds
	{
		Invalid = -1,
		Low = 0,
		Average = 1,
		Good = 2
	}

	private const string FORMAT = "{0} ms";

	[Header("Tuning")]
	[SerializeField]
	private float refreshFrequency = 2f;
	[SerializeField]
	private int goodSpeedMax = 50;
	[SerializeField]
	private int averageSpeedMax = 100;
	[Header("Hierarchy")]
	[SerializeField]
	private Text pingTextLabel;
	[SerializeField]
	private GameObject LowSpeedHierarchy;
	[SerializeField]
	private GameObject AverageSpeedHierarchy;
	[SerializeField]
	private GameObject goodSpeedHierarchy;
	private Speeds speed;
	private float nextTimeToRefresh;
	public static NetworkPingIndicator instance;

	private void Awake()
	{
		if (instance != null)
		{
			throw new UnityException("Singleton instance already exists");
		}
		instance = this;
	}

	private void Start()
	{
		// Invalid never matches a computed band, so the first refresh sets all three groups.
		speed = Speeds.Invalid;
	}

	private void Update()
	{
		if (!(Time.time > nextTimeToRefresh))
		{
			return;
		}
		nextTimeToRefresh = Time.time + refreshFrequency;
		// The value comes from Random.Range(20, 80), so it lies between 20 and 79.
		int ping = Random.Range(20, 80);
		pingTextLabel.text = string.Format("{0} ms", ping);
		Speeds speeds;
		// The bounds are exclusive: with the defaults, 49 is Good, 50 is Average and 100 would be
		// Low.
		if (ping < goodSpeedMax)
		{
			speeds = Speeds.Good;
		}
		else if (ping < averageSpeedMax)
		{
			speeds = Speeds.Average;
		}
		else
		{
			speeds = Speeds.Low;
		}
		if (speeds != speed)
		{
			speed = speeds;
			goodSpeedHierarchy.SetActive(speed == Speeds.Good);
			AverageSpeedHierarchy.SetActive(speed == Speeds.Average);
			LowSpeedHierarchy.SetActive(speed == Speeds.Low);
		}
	}
}
