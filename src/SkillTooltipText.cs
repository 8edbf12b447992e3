/*
 * Builds and loads a Config for the SkillTooltipText sheet; InitValues reads nothing, so the data
 * stays only in the private m_config.
 */
using UnityEngine;
using dalratra;

public class SkillTooltipText : Singleton<SkillTooltipText>
{
	// Enums
	private enum Column
	{
		MAX
	};
	
	// Members
	private Config m_config;
	
	// Methods
	public void Load( bool a_forceUpdateFromGoogle )
	{
		m_config = new Config( "YOUR_GOOGLE_SHEET_ID", "SkillTooltipText", null );
		m_config.Load( a_forceUpdateFromGoogle );
		InitValues();
	}
	
	private void InitValues()
	{
	}
	
}
