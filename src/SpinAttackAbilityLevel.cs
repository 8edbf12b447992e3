/*
 * Loads the SpinAttackAbilityLevel sheet once per Load into SpinAttackLevel records keyed by item
 * rarity, and serves them from that dictionary. The getters index the dictionary directly, so they
 * throw KeyNotFoundException for a rarity with no row. They cannot be used before Load.
 */
using System;
using System.Collections.Generic;
using dalratra;

public class SpinAttackAbilityLevel : Singleton<SpinAttackAbilityLevel> 
{
	// Enums
	private enum Column
	{
		ItemRarities = 0,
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
	private Dictionary<ItemRarities, SpinAttackLevel> m_infosDic;

	// Methods
	public void Load( bool a_forceUpdateFromGoogle )
	{
		m_config = new Config( "YOUR_GOOGLE_SHEET_ID", "SpinAttackAbilityLevel", null );
		m_config.Load( a_forceUpdateFromGoogle );
		InitValues();
	}
	
	private void InitValues()
	{		
		int cnt = m_config.RowCount;
		
		m_infosDic = new Dictionary<ItemRarities, SpinAttackLevel> ();

		for( int n = 1; n < cnt; ++n )
		{
			// The rarity comes from the row position, not from the ItemRarities column: row n
			// becomes enum value n - 1, so row 1 maps to 0. Enum.Parse accepts the numeric string
			// even when no member has that value, so extra rows still produce keys.
			ItemRarities itemRarities = (ItemRarities)Enum.Parse(typeof(ItemRarities), (n-1).ToString(), true);
			int cooldown = m_config.GetInt( n, Column.Cooldown, 0 );
			float damagePerUnit = m_config.GetFloat( n, Column.DamagePerUnit, 0.0f);
			float unit = m_config.GetFloat( n, Column.Unit, 0.0f);
			float duration = m_config.GetFloat( n, Column.Duration, 0.0f);
			float radius = m_config.GetFloat( n, Column.Radius, 0.0f);
			float defence = m_config.GetFloat( n, Column.Defence, 0.0f);

			SpinAttackLevel infos = new SpinAttackLevel(itemRarities,cooldown,damagePerUnit,unit,duration,radius,defence);
			
			m_infosDic.Add (itemRarities, infos);
		}
	}
	
	public SpinAttackLevel GetSpinStat(ItemRarities itemRarities)
	{
		return m_infosDic [itemRarities];
	}

	public int GetCooldown( ItemRarities itemRarities )
	{
		return m_infosDic [itemRarities].cooldown;
	}
}

/// <summary>
/// Holds one rarity's spin values; cooldown is an int and the rest are floats.
/// </summary>
public class SpinAttackLevel {
	public ItemRarities itemRarities;
	public int cooldown;
	public float damagePerUnit;
	public float unit;
	public float duration;
	public float radius;
	public float defence;

	public SpinAttackLevel(ItemRarities itemRarities, int cooldown, float damagePerUnit, float unit, float duration, float radius, float defence)
	{
		this.itemRarities = itemRarities;
		this.cooldown = cooldown;
		this.damagePerUnit = damagePerUnit;
		this.unit = unit;
		this.duration = duration;
		this.radius = radius;
		this.defence = defence;
	}
}
