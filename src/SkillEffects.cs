/*
 * Loads the SkillEffects sheet into one SkillEffectInfo per row, keyed by item ID in allData. It
 * answers which ability an item grants and which effect string applies at a given level. Each row
 * carries a level-1 and a level-2 string per ability, plus a pair for plain attacks.
 * GetSkillForItemID decides the ability from the level-1 columns alone, and the two value getters
 * pick the level-1 or level-2 column of a row. Load must run first to fill allData.
 */
using System;
using System.Collections.Generic;
using Warrior.Ability;
using dalratra;

public class SkillEffects : Singleton<SkillEffects> 
{
	// Enums
	private enum Column
	{				
		ItemID = 0,
		Dash_1,
		Dash_2,
		Fireball_1,
		Fireball_2,
		Hook_1,
		Hook_2,
		Slam_1,
		Slam_2,
		Spin_1,
		Spin_2,
		Jump_1,
		Jump_2,
		Attack_1,
		Attack_2,
		
		MAX
	};

	// Members
	private Config m_config;
	/// <summary>
	/// Filled on each Load and never cleared, so a second Load re-adds the same IDs and Add throws,
	/// as it does for a repeated ID in the sheet.
	/// </summary>
	public Dictionary<string, SkillEffectInfo> allData = new Dictionary<string, SkillEffectInfo>();

	// Methods
	public void Load( bool a_forceUpdateFromGoogle )
	{
		m_config = new Config( "YOUR_SKILL_EFFECTS_GOOGLE_SHEET_ID", "SkillEffects", null );
		m_config.Load( a_forceUpdateFromGoogle );
		InitValues();
	}
	
	private void InitValues()
	{
		int cnt = m_config.RowCount;
		// Row 0 is skipped.
		for( int n = 1; n < cnt; ++n )
		{
			string itemID = m_config.GetString( n, Column.ItemID );
			string _dash1 = m_config.GetString( n, Column.Dash_1 );
			string _dash2 = m_config.GetString( n, Column.Dash_2 );
			string _fireball1 = m_config.GetString( n, Column.Fireball_1 );
			string _fireball2 = m_config.GetString( n, Column.Fireball_2 );
			string _hook1 = m_config.GetString( n, Column.Hook_1 );
			string _hook2 = m_config.GetString( n, Column.Hook_2 );
			string _slam1 = m_config.GetString( n, Column.Slam_1 );
			string _slam2 = m_config.GetString( n, Column.Slam_2 );
			string _spin1 = m_config.GetString( n, Column.Spin_1 );
			string _spin2 = m_config.GetString( n, Column.Spin_2 );
			string _jump1 = m_config.GetString( n, Column.Jump_1 );
			string _jump2 = m_config.GetString( n, Column.Jump_2 );
			string _attack1 = m_config.GetString( n, Column.Attack_1 );
			string _attack2 = m_config.GetString( n, Column.Attack_2 );
			
			SkillEffectInfo s = new SkillEffectInfo(itemID, _dash1, _dash2, _fireball1, _fireball2, _hook1, _hook2, _slam1, _slam2, _spin1, _spin2, _jump1, _jump2, _attack1, _attack2); 

			allData.Add(itemID, s);
		}
	}

	/// <summary>
	/// The first non-empty level-1 column wins, checked in the order Fireball, Dash, Hook, Slam,
	/// Spin, Jump, which is not the sheet's column order. For example, a row with both dash_1 and
	/// hook_1 gives Dash, and one with fireball_1 and dash_1 gives Fireball. Unknown IDs, and rows
	/// whose six level-1 cells are all null or empty, give NONE; the attack columns never decide
	/// the result.
	/// </summary>
	public EAbilityType GetSkillForItemID(string _itemID)
	{
		EAbilityType skill = EAbilityType.NONE;

		if(!allData.ContainsKey(_itemID))
		{
			skill = EAbilityType.NONE;
		}
		else if(!String.IsNullOrEmpty(allData[_itemID].fireball_1))
		{
			skill = EAbilityType.Fireball;
		}
		else if(!String.IsNullOrEmpty(allData[_itemID].dash_1))
		{
			skill = EAbilityType.Dash;
		}
		else if(!String.IsNullOrEmpty(allData[_itemID].hook_1))
		{
			skill = EAbilityType.Hook;
		}
		else if(!String.IsNullOrEmpty(allData[_itemID].slam_1))
		{
			skill = EAbilityType.Slam;
		}
		else if(!String.IsNullOrEmpty(allData[_itemID].spin_1))
		{
			skill = EAbilityType.SpinAttack;
		}
		else if(!String.IsNullOrEmpty(allData[_itemID].jump_1))
		{
			skill = EAbilityType.JumpAttack;
		}

		return(skill);
	}

	/// <summary>
	/// Level 1 reads attack_1 and any level of 2 or more reads attack_2, so 5 acts like 2. A level
	/// of 0 or below, or an unknown key, returns the empty string.
	/// </summary>
	public string GetDicAttackValue(string _key, int _effectLevel)
	{
		string rv = "";

		if(allData.ContainsKey(_key))
		{
			if(_effectLevel == 1)
				rv = allData[_key].attack_1;
			else if(_effectLevel >= 2)
				rv = allData[_key].attack_2;
		}

		return(rv);
	}
	
	public string GetDicSkillValue(EAbilityType _type, string _key, int _effectLevel)
	{
		string rv = "";

		if(allData.ContainsKey(_key))
		{
			// Each case maps the level the same way GetDicAttackValue does; for example, (Hook,
			// id, 3) returns hook_2. A type with no case here, such as NONE, returns the empty
			// string.
			switch(_type)
			{
				case EAbilityType.Fireball:
					if(_effectLevel == 1)
						rv = allData[_key].fireball_1;
					else if(_effectLevel >= 2)
						rv = allData[_key].fireball_2;
					break;
				case EAbilityType.Dash:
					if(_effectLevel == 1)
						rv = allData[_key].dash_1;
					else if(_effectLevel >= 2)
						rv = allData[_key].dash_2;
					break;
				case EAbilityType.Hook:
					if(_effectLevel == 1)
						rv = allData[_key].hook_1;
					else if(_effectLevel >= 2)
						rv = allData[_key].hook_2;
					break;
				case EAbilityType.Slam:
					if(_effectLevel == 1)
						rv = allData[_key].slam_1;
					else if(_effectLevel >= 2)
						rv = allData[_key].slam_2;
					break;
				case EAbilityType.SpinAttack:
					if(_effectLevel == 1)
						rv = allData[_key].spin_1;
					else if(_effectLevel >= 2)
						rv = allData[_key].spin_2;
					break;
				case EAbilityType.JumpAttack:
					if(_effectLevel == 1)
						rv = allData[_key].jump_1;
					else if(_effectLevel >= 2)
						rv = allData[_key].jump_2;
					break;
			}
		}

		return(rv);
	}
}

/// <summary>
/// Holds one sheet row, with each cell string unchanged.
/// </summary>
public class SkillEffectInfo {
	public string itemID;
	public string dash_1;
	public string dash_2;
	public string fireball_1;
	public string fireball_2;
	public string hook_1;
	public string hook_2;
	public string slam_1;
	public string slam_2;
	public string spin_1;
	public string spin_2;
	public string jump_1;
	public string jump_2;
	public string attack_1;
	public string attack_2;

	public SkillEffectInfo( string _itemID, string _dash1, string _dash2, string _fireball1, string _fireball2, string _hook1, string _hook2, string _slam1, string _slam2, 
	                       string _spin1, string _spin2, string _jump1, string _jump2, string _attack1, string _attack2 )
	{
		itemID = _itemID;
		dash_1 = _dash1;
		dash_2 = _dash2;
		fireball_1 = _fireball1;
		fireball_2 = _fireball2;
		hook_1 = _hook1;
		hook_2 = _hook2;
		slam_1 = _slam1;
		slam_2 = _slam2;
		spin_1 = _spin1;
		spin_2 = _spin2;
		jump_1 = _jump1;
		jump_2 = _jump2;
		attack_1 = _attack1;
		attack_2 = _attack2;
	}
}
