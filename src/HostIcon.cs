/*
 * Tracks whether this client is host, a host after migration, or a client, and sends every change
 * through SetState.
 */
using UnityEngine;
using UnityEngine.UI;

public class HostIcon : MonoBehaviour
{
	public enum States {NotSet, Host, MigratedHost, Client};

	[SerializeField] private Image icon;
	[SerializeField] private Color hostColor = Color.green;
	[SerializeField] private Color migratedHostColor = new Color(1f, 0.75f, 0f, 1f);

	private States state;

	private void Start()
	{
		// Falls back to Host at Start only when no state was chosen before.
		if (state == States.NotSet)
		{
			SetState(States.Host);
		}
	}

	public void JustBecameHost()
	{
		// A client that becomes host is passed on as MigratedHost; any other current state is
		// passed on as Host.
		if (state == States.Client)
		{
			SetState(States.MigratedHost);
		}
		else
		{
			SetState(States.Host);
		}
	}


	public void SetState(States a_state)
	{

	}
}
