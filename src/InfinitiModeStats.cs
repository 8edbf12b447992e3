/*
 * Loads a two-row table for a game mode, one row for the player and one for the AI, and serves
 * each row as an InfinitiModeData object. Load builds a Config from a sheet key and table name and
 * loads it. InitValues then reads the Player and AI rows column by column into a dictionary keyed
 * by Row. GetDataForKey is the read path for callers and returns null until Load has filled the
 * dictionary, so Load must run before any lookup; each later Load rebuilds both entries from the
 * newly loaded config.
 */
using System.Collections.Generic;
using UnityEngine;
using dalratra;

public class InfinitiModeStats : Singleton<InfinitiModeStats>
{
    /// <summary>
    /// Holds at most one entry per Row value. It starts empty, so a lookup before the first Load
    /// gets null rather than an exception.
    /// </summary>
    private Dictionary<InfinitiModeStats.Row, InfinitiModeData> allData = new Dictionary<InfinitiModeStats.Row, InfinitiModeData>();
    /// <summary>
    /// Player is explicitly 1, so AI is 2 and no member has the value 0. Each member is passed as
    /// the row argument of the config reads in InitValues.
    /// </summary>
    public enum Row
    {
        Player = 1,
        AI
    }
    
    /// <summary>
    /// Members count up from Role = 0, so inserting one renumbers every member after it. InitValues
    /// passes these members as the column argument of each read.
    /// </summary>
    private enum Column
    {
        Role = 0,           // Role
        LockAbility1,        // LockAbility1
        LockAbility2,        // LockAbility2
        LockHealth,          // LockHealth
        LockLevel,           // LockLevel
        DashCooling,         // DashCooling
        HookCooling,         // HookCooling
        FireballCooling,     // FireballCooling
        SpinCooling,         // SpinCooling
        SlamCooling,         // SlamCooling
        JumpCooling,         // JumpCooling
        AutpFaceRadius,      // AutpFaceRadius
        LockMaxRangeToUseDash,      // LockMaxRangeToUseDash
        LockMaxRangeToUseFireball,      // LockMaxRangeToUseFireball
        LockMaxRangeToUseHook,      // LockMaxRangeToUseHook
        AutoFaceRadiusForHealth,      // AutoFaceRadiusForHealth

        MAX 
    }

	/// <summary>
	/// A new Config replaces this on every Load, and InitValues reads from whichever instance Load
	/// created last.
	/// </summary>
	private Config m_config;

    #region main stuffs
    /// <summary>
    /// The config must be loaded before InitValues reads it. A new Config is created on each call,
    /// so no earlier load's object is reused.
    /// </summary>
    public void Load(bool a_forceUpdateFromGoogle)
    {
    	m_config = new Config( "GOOGLE_SHEET_KEY_INFINITI_MODE" ,"InfinitiModeStats");
        m_config.Load(a_forceUpdateFromGoogle);
        InitValues();
    }

    private void InitValues()
    {
        // Cleared first, so a second load replaces the two rows instead of adding them again.
        allData.Clear();
        // Role is read as a string, LockLevel as an int and the other read columns as floats, each
        // number with 0 as the last argument. The arguments are positional and follow the
        // InfinitiModeData constructor, which puts LockHealth before LockLevel. Most of the values
        // are floats, so a swap between two of them would still compile and would silently fill
        // the wrong fields.
        allData.Add(InfinitiModeStats.Row.Player, new InfinitiModeData(
                    m_config.GetString(InfinitiModeStats.Row.Player, InfinitiModeStats.Column.Role),
                    m_config.GetFloat(InfinitiModeStats.Row.Player, InfinitiModeStats.Column.LockHealth, 0),
                    m_config.GetInt(InfinitiModeStats.Row.Player, InfinitiModeStats.Column.LockLevel, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.Player, InfinitiModeStats.Column.DashCooling, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.Player, InfinitiModeStats.Column.HookCooling, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.Player, InfinitiModeStats.Column.FireballCooling, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.Player, InfinitiModeStats.Column.SpinCooling, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.Player, InfinitiModeStats.Column.SlamCooling, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.Player, InfinitiModeStats.Column.JumpCooling, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.Player, InfinitiModeStats.Column.AutpFaceRadius, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.Player, InfinitiModeStats.Column.LockMaxRangeToUseDash, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.Player, InfinitiModeStats.Column.LockMaxRangeToUseFireball, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.Player, InfinitiModeStats.Column.LockMaxRangeToUseHook, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.Player, InfinitiModeStats.Column.AutoFaceRadiusForHealth, 0)
            ));

        // Same reads as the Player entry, taken from the AI row.
        allData.Add(InfinitiModeStats.Row.AI, new InfinitiModeData(
                    m_config.GetString(InfinitiModeStats.Row.AI, InfinitiModeStats.Column.Role),
                    m_config.GetFloat(InfinitiModeStats.Row.AI, InfinitiModeStats.Column.LockHealth, 0),
                    m_config.GetInt(InfinitiModeStats.Row.AI, InfinitiModeStats.Column.LockLevel, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.AI, InfinitiModeStats.Column.DashCooling, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.AI, InfinitiModeStats.Column.HookCooling, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.AI, InfinitiModeStats.Column.FireballCooling, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.AI, InfinitiModeStats.Column.SpinCooling, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.AI, InfinitiModeStats.Column.SlamCooling, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.AI, InfinitiModeStats.Column.JumpCooling, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.AI, InfinitiModeStats.Column.AutpFaceRadius, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.AI, InfinitiModeStats.Column.LockMaxRangeToUseDash, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.AI, InfinitiModeStats.Column.LockMaxRangeToUseFireball, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.AI, InfinitiModeStats.Column.LockMaxRangeToUseHook, 0),
                    m_config.GetFloat(InfinitiModeStats.Row.AI, InfinitiModeStats.Column.AutoFaceRadiusForHealth, 0)
            ));
    }
    #endregion
    
    /// <summary>
    /// Returns the stored object itself, so field changes a caller makes are seen by every later
    /// caller until the next Load replaces the object. Any Row without an entry gives null.
    /// </summary>
    public InfinitiModeData GetDataForKey( InfinitiModeStats.Row _key )
    {
        if (allData.ContainsKey(_key))
        {
            return allData[_key];
        }
        else
        {
            return null;
        }
    }
}
/// <summary>
/// Holds one row's values. Every field is public and set once by the constructor; nothing is
/// checked or derived.
/// </summary>
public class InfinitiModeData
{
    public string role;
    public float lockHealth;
    public int lockLevel;
    public float dashCooling;
    public float hookCooling;
    public float fireballCooling;
    public float spinCooling;
    public float slamCooling;
    public float jumpCooling;
    public float autoFaceRadius;
    public float lockMaxRangeToUseDash;
    public float lockMaxRangeToUseFireball;
    public float lockMaxRangeToUseHook;
    public float autoFaceRadiusForHealth;

    public InfinitiModeData(string _role, float _lockHealth,  int _lockLevel,  float _dashCooling,  float _hookCooling,  float _fireballCooling,  float _spinCooling,  float _slamCooling,  float _jumpCooling, float _autoFaceRadius, float _lockMaxRangeToUseDash, float _lockMaxRangeToUseFireball, float _lockMaxRangeToUseHook, float _autoFaceRadiusForHealth)
    {
        role = _role;
        lockHealth = _lockHealth;
        lockLevel = _lockLevel;
        dashCooling = _dashCooling;
        hookCooling = _hookCooling;
        fireballCooling = _fireballCooling;
        spinCooling = _spinCooling;
        slamCooling = _slamCooling;
        jumpCooling = _jumpCooling;
        autoFaceRadius = _autoFaceRadius;
        lockMaxRangeToUseDash = _lockMaxRangeToUseDash;
        lockMaxRangeToUseFireball = _lockMaxRangeToUseFireball;
        lockMaxRangeToUseHook = _lockMaxRangeToUseHook;
        autoFaceRadiusForHealth = _autoFaceRadiusForHealth;
    }
}
