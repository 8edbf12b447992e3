/*
 * Defines ShakeInfo, a serializable set of camera shake and haptic settings. The loader reads one
 * ShakeInfo per row of the CameraShakeStats sheet into shakeStats, keyed by the name in column 0.
 * Callers fetch a shake by that name through GetShakeInfo once Load has run.
 */
using System;
using System.Collections.Generic;
using dalratra;

[Serializable]
public class ShakeInfo
{
	/// <summary>
	/// Field initializers run before the constructor body, which assigns every field, so these
	/// defaults never survive in constructor-built instances.
	/// </summary>
	public float duration = 0.5f;
	public float shakeAmountHorizontal = 0.3f;
	public float speedHorizontal = 40;
	public float shakeAmountVertical = 0.1f;
	public float speedVertical = 20;
	public float shakeRadius = 10;
	public float hapticDuration = 0.1f;

	public ShakeInfo (float duration, float shakeAmountHorizontal, float speedHorizontal, float shakeAmountVertical,
					  float speedVertical, float shakeRadius, float hapticDuration) {
		this.duration = duration;
		this.shakeAmountHorizontal = shakeAmountHorizontal;
		this.speedHorizontal = speedHorizontal;
		this.shakeAmountVertical = shakeAmountVertical;
		this.speedVertical = speedVertical;
		this.shakeRadius = shakeRadius;
		this.hapticDuration = hapticDuration;
	}
}

public class CameraShakeStats : Singleton<CameraShakeStats>
{
	private enum Column
	{
		Name = 0,
		Duration,
		ShakeAmountHorizontal,
		SpeedHorizontal,
		ShakeAmountVertical,
		SpeedVertical,
		ShakeRadius,
		HapticDuration,

		MAX,
	}

	public Dictionary<string, ShakeInfo> shakeStats = new Dictionary<string, ShakeInfo>();

	private Config m_config;
	
	public void Load(bool a_forceUpdateFromGoogle)
	{
		m_config = new Config("YOUR_SPREADSHEET_ID", "CameraShakeStats");
		m_config.Load(a_forceUpdateFromGoogle);
		
		InitValues();
	}

	private void InitValues()
	{
		int rowCount = m_config.RowCount;
		for (int row = 1; row < rowCount; ++row)
		{
			string name = m_config.GetString(row, Column.Name);
			float duration = m_config.GetFloat(row, Column.Duration);
			float shakeAmountHorizontal = m_config.GetFloat(row, Column.ShakeAmountHorizontal);
			float speedHorizontal = m_config.GetFloat(row, Column.SpeedHorizontal);
			float shakeAmountVertical = m_config.GetFloat(row, Column.ShakeAmountVertical);
			float speedVertical = m_config.GetFloat(row, Column.SpeedVertical);
			float shakeRadius = m_config.GetFloat(row, Column.ShakeRadius);
			float hapticDuration = m_config.GetFloat(row, Column.HapticDuration);
			// Names must be unique; a repeated name throws ArgumentException here.
			shakeStats.Add(name, new ShakeInfo(duration, shakeAmountHorizontal, speedHorizontal, shakeAmountVertical, speedVertical, shakeRadius, hapticDuration));
		}
	}

	public ShakeInfo GetShakeInfo(string a_cameraShake) {
		// Throws KeyNotFoundException for a name that was not in the sheet; dictionary keys match
		// exactly, including case.
		return shakeStats [a_cameraShake];
	}
}
