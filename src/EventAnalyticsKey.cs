/// <summary>
/// Collects the string constants used as analytics vocabulary: event names (Event_ prefix), keys
/// for properties attached to an event (PropEvent_ prefix) and the property values passed with them
/// (PropValue_ prefix). The class holds no state and no logic, so callers read these fields
/// directly when reporting an event. Because the fields are const, their strings are copied into
/// calling code at compile time. Editing a value therefore changes the reported text for every
/// caller that is rebuilt, while the identifier stays the same.
/// </summary>
public class EventAnalyticsKey
{
	public const string Event_AdButtonClick = "ad_button_click";

	public const string Event_AdShow = "ad_show";

	public const string Event_AdView = "ad_view";

	public const string Event_Battle = "battle";

	public const string Event_UpdateLevle = "update_level";

	public const string Event_ClickSignIn = "click_sign_in";

	public const string Event_GetVirtualItems = "get_virtual_items";

	public const string Event_CancelReward = "cancel_reward";

	public const string Event_GiftPack = "gift_pack";

	/// <summary>
	/// Property keys begin here; they name fields inside an event's payload rather than events
	/// themselves, so one key such as this can appear with several different events.
	/// </summary>
	public const string PropEvent_AdPosition = "ad_position";

	public const string PropEvent_IsSuccess = "is_success";

	public const string PropEvent_IsCompleted = "is_completed";

	public const string PropEvent_BattleNode = "battle_node";

	public const string PropEvent_BattleMode = "battle_mode";

	public const string PropEvent_BattleRank = "battle_rank";

	public const string PropEvent_Level = "level";

	public const string PropEvent_Elo = "elo";

	public const string PropEvent_SignDays = "sign_days";

	public const string PropEvent_RepairDays = "repair_days";

	public const string PropEvent_ItemType = "item_type";

	public const string PropEvent_ItemAmount = "item_amount";

	public const string PropEvent_ItemName = "item_name";

	public const string PropEvent_GetFrom = "get_from";

	public const string PropEvent_CancelType = "cancel_type";

	public const string PropEvent_GiftType = "gift_type";

	public const string PropEvent_GiftState = "gift_state";

	/// <summary>
	/// Property values begin here; they are plain strings, and nothing in this class ties a value
	/// to a particular key, so pairing them correctly is left to each caller.
	/// </summary>
	public const string PropValue_VideoBuff = "video_buff";

	public const string PropValue_VideoEquipmentAttempt = "video_equipment_attempt";

	public const string PropValue_VideoSeniorChest = "video_senior_chest";

	public const string PropValue_VideoDoubleGold = "video_double_gold";

	public const string PropValue_VideoDoubleTimeReward = "video_double_time_reward";

	public const string PropValue_VideoAchievement = "video_achievement";

	public const string PropValue_VideoDoubleUpgrade = "video_double_upgrade";

	public const string PropValue_VideoMysteriousGift = "video_mysterious_gift";

	public const string PropValue_VideoFreeGems = "video_free_gems";

	public const string PropValue_VideoSkillHookAttempt = "video_skill_hook_attempt";

	public const string PropValue_VideoSkillSlamAttempt = "video_skill_slam_attempt";

	public const string PropValue_VideoSkillSpinAttempt = "video_skill_spin_attempt";

	public const string PropValue_VideoSkillJumpAttempt = "video_skill_jump_attempt";

	public const string PropValue_VideoRepairSign = "video_repair_sign";

	public const string PropValue_VideoEffectAttempt = "video_effect_attempt";

	public const string PropValue_VideoBuffInfiniti = "video_buff_infiniti";

	public const string PropValue_VideoRewardTask = "video_reward_task";

	public const string PropValue_VideoForgeSubtractTime = "video_forge_subtract_time";

	public const string PropValue_InterstitialEndGame = "interstitial_end_game";

	/// <summary>
	/// Yes and no are sent as text rather than as booleans, so the receiving side sees the strings
	/// "yes" and "no".
	/// </summary>
	public const string PropValue_Yes = "yes";

	public const string PropValue_No = "no";

	/// <summary>
	/// These three values share one key in calling code, and the key is chosen there, not here.
	/// </summary>
	public const string PropValue_BattleStart = "battle_start";

	public const string PropValue_BattleEnd = "battle_end";

	public const string PropValue_BattleIncomplete = "battle_incomplete";

	public const string PropValue_BattleModeLadderTournamen = "ladder_tournamen";

	public const string PropValue_BattleModeInfiniti = "infiniti";

	public const string PropValue_BattleModeTeam5V5 = "team_5v5";

	/// <summary>
	/// Unlike the other values this is a composite format string with two placeholders; for
	/// example, string.Format(PropValue_EloLevel, "gold", 3) yields "gold_3". Passing it
	/// unformatted would send the literal braces.
	/// </summary>
	public const string PropValue_EloLevel = "{0}_{1}";

	public const string PropValue_Chest = "chest";

	public const string PropValue_RareChest = "rare_chest";

	public const string PropValue_EpicChest = "epic_chest";

	public const string PropValue_LegendaryChest = "legendary_chest";

	public const string PropValue_Purchase = "purchase";

	public const string PropValue_MysteriousGift = "mysterious_gift";

	public const string PropValue_SelectSeniorChest = "select_senior_chest";

	public const string PropValue_AchievementReward = "achievment_reward";

	public const string PropValue_UpdateReward = "update_reward";

	public const string PropValue_DoubleGold = "double_gold";

	public const string PropValue_TimeReward = "time_reward";

	/// <summary>
	/// These two strings are values rather than event names, and the caller chooses which key they
	/// are sent under.
	/// </summary>
	public const string PropValue_GiftShow = "gift_show";

	public const string PropValue_GiftCompleted = "gift_completed";
}
