/*
 * Loads the SpinAttackAbilityStats sheet into SpinAttackStats records keyed by the level written
 * in each row, and builds a new dictionary on every Load. Lookups index the dictionary directly,
 * so an unknown level throws KeyNotFoundException. Nothing works before Load.
 */
using System.Collections.Generic;
using dalratra;

public class SpinAttackAbilityStats : Singleton<SpinAttackAbilityStats> 
{
	// Enums
	private enum Column
	{
		Level = 0,
		Cooldown,
		DamagePerUnit,
		Unit,
		Duration,
		Radius,
		Defence,
		
		MAX
	};
	
	// Members
	private Config m_config;	
	private Dictionary<int, SpinAttackStats> m_infosDic;

	// Methods
	public void Load( bool a_forceUpdateFromGoogle )
	{
		m_config = new Config( "YOUR_GOOGLE_SHEET_ID", "SpinAttackAbilityStats", null );
		m_config.Load( a_forceUpdateFromGoogle );
		InitValues();
	}
	
	private void InitValues()
	{		
		int cnt = m_config.RowCount;
		
		m_infosDic = new Dictionary<int, SpinAttackStats> ();

		// Row 0 is skipped.
		for( int n = 1; n < cnt; ++n )
		{
			// The key is the Level cell, not the row number, so rows may appear in any order, but
			// two rows with the same level make Add throw.
			int level = m_config.GetInt( n, Column.Level, 0 );
			int cooldown = m_config.GetInt( n, Column.Cooldown, 0 );
			float damagePerUnit = m_config.GetFloat( n, Column.DamagePerUnit, 0.0f);
			float unit = m_config.GetFloat( n, Column.Unit, 0.0f);
			float duration = m_config.GetFloat( n, Column.Duration, 0.0f);
			float radius = m_config.GetFloat( n, Column.Radius, 0.0f);
			float defence = m_config.GetFloat( n, Column.Defence, 0.0f);
			
			SpinAttackStats infos = new SpinAttackStats(level,cooldown,damagePerUnit,unit,duration,radius,defence);
			
			m_infosDic.Add (level, infos);
		}
	}
	
	public SpinAttackStats GetSpinStat(int _level)
	{
		return m_infosDic [_level];
	}

	public int GetCooldown( int _level )
	{
		return m_infosDic [_level].cooldown;
	}
}

/// <summary>
/// Holds one level's spin values as read from the sheet.
/// </summary>
public class SpinAttackStats {
	public int level;
	public int cooldown;
	public float damagePerUnit;
	public float unit;
	public float duration;
	public float radius;
	public float defence;

	public SpinAttackStats(int level, int cooldown, float damagePerUnit, float unit, float duration, float radius, float defence)
	{
		this.level = level;
		this.cooldown = cooldown;
		this.damagePerUnit = damagePerUnit;
		this.unit = unit;
		this.duration = duration;
		this.radius = radius;
		this.defence = defence;
	}
}
