/*
 * Loads a local position, Euler rotation and scale for each kind of chest-reward card from the
 * ChestRewardCardTransformStats sheet into cardTransforms, keyed by the Row enum.
 * CardTransform.UpdateTransform then applies a stored entry to a Transform.
 */
using UnityEngine;
using System.Collections.Generic;
using dalratra;

public class ChestRewardCardTransformStats : Singleton<ChestRewardCardTransformStats>
{
	private enum Column
	{
		Header = 0,
		PosX,
		PosY,
		PosZ,
		RotX,
		RotY,
		RotZ,
		ScaleX,
		ScaleY,
		ScaleZ,
		
		MAX,
	}
	
	/// <summary>
	/// The sheet row number is cast straight to this enum, so data rows must follow this order,
	/// from PowerGel at row 1 to Tail at row 8; extra rows get keys with no named member.
	/// </summary>
	public enum Row
	{
		Header,
		PowerGel,
		Rune,
		GemPack,
		Colour,
		Weapon,
		Hat,
		Face,
		Tail,
	}

	public Dictionary<Row, CardTransform> cardTransforms = new Dictionary<Row, CardTransform>();
	
	private Config m_config;
	
	public void Load(bool a_forceUpdateFromGoogle)
	{
		m_config = new Config("YOUR_SPREADSHEET_ID", "ChestRewardCardTransformStats");
		m_config.Load(a_forceUpdateFromGoogle);
		
		InitValues();
	}

	private void InitValues()
	{
		int rowCount = m_config.RowCount;
		// Clearing first lets Load run again without duplicate-key errors.
		cardTransforms.Clear();
		for (int row = 1; row < rowCount; ++row) {
			
			float posX = m_config.GetFloat(row, Column.PosX);
			float posY = m_config.GetFloat(row, Column.PosY);
			float posZ = m_config.GetFloat(row, Column.PosZ);

			float rotX = m_config.GetFloat(row, Column.RotX);
			float rotY = m_config.GetFloat(row, Column.RotY);
			float rotZ = m_config.GetFloat(row, Column.RotZ);

			float scaleX = m_config.GetFloat(row, Column.ScaleX);
			float scaleY = m_config.GetFloat(row, Column.ScaleY);
			float scaleZ = m_config.GetFloat(row, Column.ScaleZ);

			CardTransform _cardTransform = new CardTransform (new Vector3(posX, posY, posZ), new Vector3(rotX, rotY, rotZ), new Vector3(scaleX, scaleY, scaleZ));
			cardTransforms.Add((Row)row, _cardTransform);

		}
	}
}

public class CardTransform
{
	public Vector3 pos;
	public Vector3 rot;
	public Vector3 scale;
	
	public CardTransform(Vector3 pos, Vector3 rot, Vector3 scale)
	{
		this.pos = pos;
		this.rot = rot;
		this.scale = scale;
	}

	public void UpdateTransform(Transform a_transform)
	{
		a_transform.localPosition = pos;
		// rot holds Euler angles in degrees, converted to a rotation here.
		a_transform.localRotation = Quaternion.Euler(rot);
		a_transform.localScale = scale;
	}
}
