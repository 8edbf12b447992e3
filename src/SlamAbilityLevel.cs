/*
 * Serves slam ability values per item rarity, reading cells from the SlamAbilityLevel sheet on
 * every call rather than caching them. Load must run before any getter, since m_config is null
 * until then. Each getter reads row rarity + 1, so the rarity with underlying value 0 reads row 1
 * and row 0 is never used. The ItemRarities column itself is never read.
 */
using dalratra;

public class SlamAbilityLevel : Singleton<SlamAbilityLevel> 
{
	// Enums
	private enum Column
	{
		ItemRarities = 0,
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
		m_config = new Config( "YOUR_GOOGLE_SHEET_ID", "SlamAbilityLevel", null );
		m_config.Load( a_forceUpdateFromGoogle );
		InitValues();
	}
	
	private void InitValues()
	{		
	}

	public float GetCooldown( ItemRarities itemRarities )
	{
		return m_config.GetFloat( (int)(itemRarities + 1), (int)Column.Cooldown, 0.0f);
	}
	
	public float GetWarmupTime( ItemRarities itemRarities )
	{
		return m_config.GetFloat( (int)(itemRarities + 1), (int)Column.WarmupTime, 0.0f);
	}
	
	public float GetMoveSpeedMult( ItemRarities itemRarities )
	{
		return m_config.GetFloat( (int)(itemRarities + 1), (int)Column.MoveSpeedMult, 0.0f);
	}
	
	/// <summary>
	/// In battle royale the rarity and the sheet are ignored. Radius is the override plus the
	/// per-pip increase times the player's collected pips, e.g. 4 + 0.5 × 3 = 5.5.
	/// </summary>
	public float GetRadius( ItemRarities itemRarities, Controller a_player )
	{
		if( GameModeManager.instance.inBattleRoyale )
		{
			return DefaultVariables.Instance.GetFloat( StaticStrings.VariablesKeys.slamRadiusBROverride ) + DefaultVariables.Instance.GetFloat( StaticStrings.VariablesKeys.slamRadiusStatPipIncrease ) * a_player.statPipsCollected;
		}
		
		return m_config.GetFloat( (int)(itemRarities + 1), (int)Column.Radius, 0.0f);
	}
	
	public float GetStunTime( ItemRarities itemRarities )
	{
		return m_config.GetFloat( (int)(itemRarities + 1), (int)Column.StunTime, 0.0f);
	}
	
	public float GetScreenshakeRadius( ItemRarities itemRarities )
	{
		return m_config.GetFloat( (int)(itemRarities + 1), (int)Column.ScreenshakeRadius, 0.0f);
	}
	
	public float GetArtRadiusMultiplier( ItemRarities itemRarities )
	{
		return m_config.GetFloat( (int)(itemRarities + 1), (int)Column.ArtRadiusMultiplier, 0.0f);
	}
}
