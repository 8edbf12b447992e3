/*
 * Loads the ReleaseNotes sheet and returns cell (0, 0) as text; Load must run before
 * GetReleaseNote.
 */
using dalratra;
using UnityEngine;

public class ReleaseNotes : Singleton<ReleaseNotes>
{
	private Config m_config;

	public void Load(bool a_forceUpdateFromGoogle)
	{
		m_config = new Config("YOUR_SPREADSHEET_ID", "ReleaseNotes");
		m_config.Load(a_forceUpdateFromGoogle);

		InitValues();
	}



	void InitValues()
	{
	}

	public string GetReleaseNote()
	{
		return m_config.GetString(0, 0);
	}


	enum Column
	{
		MAX
	}
}
