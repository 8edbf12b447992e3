using UnityEngine;

/// <summary>
/// Persistent host for coroutines that must outlive the object or scene that starts them. It is
/// created on first use and survives scene loads.
/// </summary>
public class CoroutineManager : MonoBehaviour
{
	public static readonly WaitForSeconds oneSecondWait = new WaitForSeconds(1f);

	static CoroutineManager m_instance;

	public static CoroutineManager instance
	{
		get
		{
			if (!m_instance)
			{
				new GameObject("CoroutineManager").AddComponent<CoroutineManager>();
			}
			return m_instance;
		}
	}

	void Awake()
	{
		m_instance = this;
		DontDestroyOnLoad(gameObject);
	}
}
