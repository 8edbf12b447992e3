/*
 * A ScriptableObject asset that stores a spreadsheet id and a list of config names.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigSetting : ScriptableObject
{
	public string SpreadSheetID;
	public List<string> Configs;


	public ConfigSetting(List<string> configs,string spreadSheetID )
	{
		this.Configs = configs;
		this.SpreadSheetID = spreadSheetID;
	}
}
