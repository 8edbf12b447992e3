/*
 * Loads jump-attack values per level from a config table and serves them by level number.
 * InitValues skips row 0, reads each later row into a JumpAttackStat and keys it by the value in
 * its Level column, not by its row position. The accessors each read one field and need Load to
 * have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using dalratra;

public class JumpAttackAbilityStats : Singleton<JumpAttackAbilityStats> {

    private enum Column
    {
        Level = 0,
        Cooldown,
        StunDuration,
        Damage,
        Radius,
        Angle,
        MAX
    }

    private Config m_config;
    private Dictionary<int, JumpAttackStat> infosDic;
    
    #region main stuffs
    public void Load(bool a_forceUpdateFromGoogle)
    {
    	m_config = new Config( "GOOGLE_SHEET_KEY_ECONOMY" ,"JumpAttackAbilityStats");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }

    private void InitValues()
    {
    	int count = m_config.RowCount;
    	infosDic = new Dictionary<int, JumpAttackStat>();

    	for(int index = 1; index < count; index ++)
    	{
    		int level = m_config.GetInt ( index, Column.Level           , 0 );
    		int cooldown = m_config.GetInt ( index, Column.Cooldown      , 0 );
            float stunDuration = m_config.GetFloat ( index, Column.StunDuration  , 0 );
            float damage = m_config.GetFloat ( index, Column.Damage       , 0 );
            float radius = m_config.GetFloat ( index, Column.Radius       , 0 );
            float angle = m_config.GetFloat ( index, Column.Angle        , 0 );
            JumpAttackStat tempLevel = new JumpAttackStat( level, cooldown, stunDuration, damage, radius, angle );
            // Two rows with the same Level value make Add throw ArgumentException, which ends the
            // load part-way and leaves the dictionary partly filled.
            infosDic.Add(level, tempLevel);
    	}
        
    }
    #endregion


    /// <summary>
    /// Lookups use the Level value from the table, so a level with no row throws
    /// KeyNotFoundException. There is no fallback to a nearby level.
    /// </summary>
    public float Damage (int _level)
    {
        return infosDic[_level].damage;
    }
    public int GetCooldown (int _level)
    {
        return infosDic[_level].cooldown;
    }
    public float StunDuration (int _level)
    {
        return infosDic[_level].stunDuration;
    }
    public float Angle (int _level)
    {
        return infosDic[_level].angle;
    }

    public float Radius (int _level)
    {
        return infosDic[_level].radius;
    }
}
/// <summary>
/// Holds one row's values. cooldown is an int and the rest are floats, matching how InitValues
/// reads them.
/// </summary>
public class JumpAttackStat
{
    public int level;
    public int cooldown;
    public float stunDuration;
    public float damage;
    public float radius;
    public float angle;

    public JumpAttackStat(int level, int cooldown, float stunDuration, float damage, float radius, float angle)
    {
        this.level = level;
        this.cooldown = cooldown;
        this.stunDuration = stunDuration;
        this.damage = damage;
        this.radius = radius;
        this.angle = angle;
    }
}
