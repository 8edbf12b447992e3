/*
 * Loads the PlayersToGiveLeaderPodiumTo sheet and returns one integer from cell (0, 0); Load must
 * run before the getter.
 */
using dalratra;
using UnityEngine;

public class PlayersToGiveLeaderPodiumTo : Singleton<PlayersToGiveLeaderPodiumTo>
{
	private Config m_config;

	public void Load(bool a_forceUpdateFromGoogle)
	{
		m_config = new Config("YOUR_SPREADSHEET_ID", "PlayersToGiveLeaderPodiumTo");
		m_config.Load(a_forceUpdateFromGoogle);

		InitValues();
	}



	void InitValues()
	{
	}

	public int GetPlayersToGiveLeaderPodiumTo()
	{
		return m_config.GetInt(0, 0);
	}


	enum Column
	{
		MAX
	}
}
