/*
 * Serves slam ability values per level, reading cells from the SlamAbilityStats sheet on every
 * call. Each getter uses a_level directly as the row, so level 1 reads row 1, and the Level column
 * is never checked. Load must run first to create m_config.
 */
using dalratra;

public class SlamAbilityStats : Singleton<SlamAbilityStats> 
{
	// Enums
	private enum Column
	{
		Level = 0,
		Cooldown,
		WarmupTime,
		MoveSpeedMult,
		Radius,
		StunTime,
		ScreenshakeRadius,
		ArtRadiusMultiplier,
		
		MAX
	};
	
	// Members
	private Config m_config;	

	// Methods
	public void Load( bool a_forceUpdateFromGoogle )
	{
		m_config = new Config( "YOUR_GOOGLE_SHEET_ID", "SlamAbilityStats", null );
		m_config.Load( a_forceUpdateFromGoogle );
		InitValues();
	}
	
	private void InitValues()
	{		
	}

	public float GetCooldown( int a_level )
	{
		return m_config.GetFloat( a_level, (int)Column.Cooldown, 0.0f);
	}
	
	public float GetWarmupTime( int a_level )
	{
		return m_config.GetFloat( a_level, (int)Column.WarmupTime, 0.0f);
	}
	
	public float GetMoveSpeedMult( int a_level )
	{
		return m_config.GetFloat( a_level, (int)Column.MoveSpeedMult, 0.0f);
	}
	
	/// <summary>
	/// Battle royale bypasses the sheet, using the override plus per-pip increase times the
	/// player's pips; a_player is read only in that branch.
	/// </summary>
	public float GetRadius( int a_level, Controller a_player )
	{
		if( GameModeManager.instance.inBattleRoyale )
		{
			return DefaultVariables.Instance.GetFloat( StaticStrings.VariablesKeys.slamRadiusBROverride ) + DefaultVariables.Instance.GetFloat( StaticStrings.VariablesKeys.slamRadiusStatPipIncrease ) * a_player.statPipsCollected;
		}
		
		return m_config.GetFloat( a_level, (int)Column.Radius, 0.0f);
	}
	
	public float GetStunTime( int a_level )
	{
		return m_config.GetFloat( a_level, (int)Column.StunTime, 0.0f);
	}
	
	public float GetScreenshakeRadius( int a_level )
	{
		return m_config.GetFloat( a_level, (int)Column.ScreenshakeRadius, 0.0f);
	}
	
	public float GetArtRadiusMultiplier( int a_level )
	{
		return m_config.GetFloat( a_level, (int)Column.ArtRadiusMultiplier, 0.0f);
	}
}
