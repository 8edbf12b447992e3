/*
 * Holds one RewardChest sheet row: its index and the currency type names for both chest kinds.
 */
using System;
using UnityEngine;
public class RewardChestData
{
	public int Index;
	public string MysteriousgiftChest;
	public string TaskChest;

	public RewardChestData(int _Index, string _MysteriousgiftChest, string _TaskChest)
	{
		this.Index = _Index;
		this.MysteriousgiftChest = _MysteriousgiftChest;
		this.TaskChest = _TaskChest;
	}
}
