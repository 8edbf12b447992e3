/*
 * Loads jump-attack values per item rarity from a config table and answers lookups by rarity. Load
 * creates and loads the Config, then InitValues turns each row after row 0 into a JumpAttackLevel
 * stored under a rarity derived from the row number. The accessors each read one field from that
 * dictionary, so Load must have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using dalratra;

public class JumpAttackAbilityLevel : Singleton<JumpAttackAbilityLevel> {

    private enum Column
    {
        ItemRarities = 0,
        Cooldown,
        StunDuration,
        Damage,
        Radius,
        Angle,
        MAX
    }

    private Config m_config;
    private Dictionary<ItemRarities, JumpAttackLevel> infosDic;
    
    #region main stuffs
    public void Load( bool a_forceUpdateFromGoogle )
    {
    	m_config = new Config( "GOOGLE_SHEET_KEY_ECONOMY" ,"JumpAttackAbilityLevel");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }

    private void InitValues()
    {
    	int count = m_config.RowCount;
    	infosDic = new Dictionary<ItemRarities, JumpAttackLevel>();

    	for(int index = 1; index < count; index ++)
    	{
            // The rarity is the row number minus one, parsed as a numeric string, whatever the
            // first column holds. Row 1 gives the rarity whose value is 0, row 2 gives 1, and so
            // on. Each row gives a distinct key, so the Add below never meets a duplicate.
            ItemRarities rarities = (ItemRarities) System.Enum.Parse(typeof(ItemRarities), (index - 1).ToString(), true);
    		int cooldown = m_config.GetInt ( index, Column.Cooldown      , 0 );
            float stunDuration = m_config.GetFloat ( index, Column.StunDuration  , 0 );
            float damage = m_config.GetFloat ( index, Column.Damage       , 0 );
            float radius = m_config.GetFloat ( index, Column.Radius       , 0 );
            float angle = m_config.GetFloat ( index, Column.Angle        , 0 );
            JumpAttackLevel tempLevel = new JumpAttackLevel( rarities, cooldown, stunDuration, damage, radius, angle );
            infosDic.Add(rarities, tempLevel);
    	}
        
    }
    #endregion


    /// <summary>
    /// Each accessor indexes the dictionary directly. A rarity with no row throws
    /// KeyNotFoundException, and a call before Load fails because the dictionary is still null.
    /// </summary>
    public float Damage (ItemRarities itemRarities)
    {
        return infosDic[itemRarities].damage;
    }
    public int GetCooldown (ItemRarities itemRarities)
    {
        return infosDic[itemRarities].cooldown;
    }
    public float StunDuration (ItemRarities itemRarities)
    {
        return infosDic[itemRarities].stunDuration;
    }
    public float Angle (ItemRarities itemRarities)
    {
        return infosDic[itemRarities].angle;
    }

    public float Radius (ItemRarities itemRarities)
    {
        return infosDic[itemRarities].radius;
    }
}
public class JumpAttackLevel
{
    public ItemRarities itemRarities;
    public int cooldown;
    public float stunDuration;
    public float damage;
    public float radius;
    public float angle;

    public JumpAttackLevel(ItemRarities itemRarities, int cooldown, float stunDuration, float damage, float radius, float angle)
    {
        this.itemRarities = itemRarities;
        this.cooldown = cooldown;
        this.stunDuration = stunDuration;
        this.damage = damage;
        this.radius = radius;
        this.angle = angle;
    }
}
