/*
 * Collects analytics event names as string constants, grouped by feature: shop chests, video ads,
 * ability choice, match start and finish, end screen, tutorial, achievements, in-match actions and
 * reward tasks. Names are dot-separated paths, so related events share their leading segments.
 * Some names are complete, some end in a dot or underscore and act as prefixes for a suffix, and
 * some hold a {0} placeholder for string.Format. Because each value is const, it is copied into
 * the code that uses it at compile time.
 */
using UnityEngine;

public class SwrveAnalyticsEvent
{
    /// <summary>
    /// This has the same C# name as SwrveAnalyticsProperties.UserLevel, but that value carries the
    /// Prop_ prefix, so the two strings differ.
    /// </summary>
    public const string UserLevel = "UserLevel";
    public const string EloLevel = "EloLevel";
    //====================================商店
    public const string BuyAllChest = "BuyChest.All";
    /// <summary>
    /// Each rarity has a click name and a success name that differ only in the last segment,
    /// sharing a prefix such as BuyChest.Rare.
    /// </summary>
    public const string BuyRareChestClick = "BuyChest.Rare.ClickBuyButton";
    public const string BuyRareChestSuccess = "BuyChest.Rare.BuySuccess";
    public const string BuyEpicChestClick = "BuyChest.Epic.ClickBuyButton";
    public const string BuyEpicChestSuccess = "BuyChest.Epic.BuySuccess";
    public const string BuyLegendaryChestClick = "BuyChest.Legendary.ClickBuyButton";
    public const string BuyLegendaryChestSuccess = "BuyChest.Legendary.BuySuccess";

    //====================================视频广告
    public const string VideoAdvertAllClick = "VideoAdvert.All.Click";
    public const string VideoAdvertAllFinish = "VideoAdvert.All.Finish";
    public const string VideoAdvertMainBuffClick = "VideoAdvert.MainBuff.Click";
    public const string VideoAdvertMainBuffFinish = "VideoAdvert.MainBuff.Finish";
    public const string VideoAdvertEquipmentAttemptClick = "VideoAdvert.EquipmentAttempt.Click";
    public const string VideoAdvertEquipmentAttemptFinish = "VideoAdvert.EquipmentAttempt.Finish";
    public const string VideoAdvertSelectSeniorChestClick = "VideoAdvert.SelectSeniorChest.Click";
    public const string VideoAdvertSelectSeniorChestFinish = "VideoAdvert.SelectSeniorChest.Finish";
    public const string VideoAdvertDoubleGoldClick = "VideoAdvert.DoubleGold.Click";
    public const string VideoAdvertDoubleGoldFinish = "VideoAdvert.DoubleGold.Finish";
    public const string VideoAdvertTripleTimeRewardClick = "VideoAdvert.TripleTimeReward.Click";
    public const string VideoAdvertTripleTimeRewardFinish = "VideoAdvert.TripleTimeReward.Finish";
    public const string VideoAdvertAchievementClick = "VideoAdvert.Achievement.Click";
    public const string VideoAdvertAchievementFinish = "VideoAdvert.Achievement.Finish";
    public const string VideoAdvertDoubleUpgradeClick = "VideoAdvert.DoubleUpgrade.Click";
    public const string VideoAdvertDoubleUpgradeFinish = "VideoAdvert.DoubleUpgrade.Finish";
    public const string VideoAdvertMysteriousGiftClick = "VideoAdvert.MysteriousGift.Click";
    public const string VideoAdvertMysteriousGiftFinish = "VideoAdvert.MysteriousGift.Finish";
    public const string VideoAdvertFreeGemsClick = "VideoAdvert.FreeGems.Click";
    public const string VideoAdvertFreeGemsFinish = "VideoAdvert.FreeGems.Finish";
    /// <summary>
    /// Skill trial ads nest one level deeper: TryUseSkill.All and TryUseSkill followed by a skill
    /// share the TryUseSkill segment.
    /// </summary>
    public const string VideoAdvertTryUseSkillAllClick = "VideoAdvert.TryUseSkill.All.Click";
    public const string VideoAdvertTryUseSkillAllFinish = "VideoAdvert.TryUseSkill.All.Finish";
    public const string VideoAdvertTryUseSkillHookClick = "VideoAdvert.TryUseSkill.Hook.Click";
    public const string VideoAdvertTryUseSkillHookFinish = "VideoAdvert.TryUseSkill.Hook.Finish";
    public const string VideoAdvertTryUseSkillSlamClick = "VideoAdvert.TryUseSkill.Slam.Click";
    public const string VideoAdvertTryUseSkillSlamFinish = "VideoAdvert.TryUseSkill.Slam.Finish";
    public const string VideoAdvertTryUseSkillSpinAtlackClick = "VideoAdvert.TryUseSkill.SpinAtlack.Click";
    public const string VideoAdvertTryUseSkillSpinAtlackFinish = "VideoAdvert.TryUseSkill.SpinAtlack.Finish";
    public const string VideoAdvertTryUseSkillJumpAtlackClick = "VideoAdvert.TryUseSkill.JumpAtlack.Click";
    public const string VideoAdvertTryUseSkillJumpAtlackFinish = "VideoAdvert.TryUseSkill.JumpAtlack.Finish";
    public const string VideoAdvertRepairSignClick = "VideoAdvert.RepairSign.Click";
    public const string VideoAdvertRepairSignFinish = "VideoAdvert.RepairSign.Finish";
    public const string VideoAdvertSkillEffectAttemptAllClick = "VideoAdvert.SkillEffectAttempt.All.Click";
    public const string VideoAdvertSkillEffectAttemptAllFinish = "VideoAdvert.SkillEffectAttempt.All.Finish";
    /// <summary>
    /// This is a template, not a finished name: string.Format with "Sword" gives
    /// "VideoAdvert.SkillEffectAttempt.Sword.Click", and left unformatted it keeps the literal {0}.
    /// </summary>
    public const string VideoAdvertSkillEffectAttemptForDifferentEquipmentClick = "VideoAdvert.SkillEffectAttempt.{0}.Click";
    public const string VideoAdvertSkillEffectAttemptForDifferentEquipmentFinish = "VideoAdvert.SkillEffectAttempt.{0}.Finish";
    /// <summary>
    /// Also a template: formatting with 3 gives "VideoAdvert.SkillEffectAttempt.AllLevel_3.Click",
    /// with the underscore joining the number to AllLevel.
    /// </summary>
    public const string VideoAdvertSkillEffectAttemptForDifferentLevelAllClick = "VideoAdvert.SkillEffectAttempt.AllLevel_{0}.Click";
    public const string VideoAdvertSkillEffectAttemptForDifferentLevelAllFinish = "VideoAdvert.SkillEffectAttempt.AllLevel_{0}.Finish";
    public const string VideoAdvertRewardTaskVideoFinishClick = "VideoAdvert.RewardTaskVideoFinish.Click";
    public const string VideoAdvertRewardTaskVideoFinishFinish = "VideoAdvert.RewardTaskVideoFinish.Finish";
    public const string VideoAdvertInfinitiMainBuffClick = "VideoAdvert.InfinitiMainBuff.Click";
    public const string VideoAdvertInfinitiMainBuffFinish = "VideoAdvert.InfinitiMainBuff.Finish";
    /// <summary>
    /// The forge time-reduction ad keeps the same Click/Finish pairing under ForgeSubtractTime.
    /// </summary>
    public const string VideoAdvertForgeSubtractTimeClick = "VideoAdvert.ForgeSubtractTime.Click";
    public const string VideoAdvertForgeSubtractTimeFinish = "VideoAdvert.ForgeSubtractTime.Finish";

    //=========================================准备阶段
    public const string AbilityClickChangeButton = "Ability.ClickChangeButton";
    public const string AbilityChoiceFireball = "Ability.StartGameChoiceAbility.Fireball";
    public const string AbilityChoiceDash = "Ability.StartGameChoiceAbility.Dash";
    public const string AbilityChoiceHook = "Ability.StartGameChoiceAbility.Hook";
    public const string AbilityChoiceSlam = "Ability.StartGameChoiceAbility.Slam";
    public const string AbilityChoiceSpinAtlack = "Ability.StartGameChoiceAbility.SpinAtlack";
    public const string AbilityChoiceJumpAtlack = "Ability.StartGameChoiceAbility.JumpAtlack";
    


    /// <summary>
    /// AllCount names are complete; the names ending in a dot are prefixes, so ClickStartGameCount
    /// + "3" gives "ClickStartGame.3".
    /// </summary>
    public const string ClickStartGameAllCount = "ClickStartGame.AllCount";
    public const string ClickStartGameCount = "ClickStartGame.";
    public const string FinishGameAllCount = "FinishGame.AllCount";
    public const string FinishGameCount = "FinishGame.";
    /// <summary>
    /// Each mode repeats this pattern: an AllCount name plus a dot-ended prefix for clicks, and the
    /// same again for finishes.
    /// </summary>
    public const string ClickInfinitiStartGameAllCount = "ClickInfinitiModeStartGame.AllCount";
    public const string ClickInfinitiStartGame = "ClickInfinitiModeStartGame.";
    public const string FinishInfinitiGameAllCount = "FinishInfinitiModeGame.AllCount";
    public const string FinishInfinitiGame = "FinishInfinitiModeGame.";
    public const string ClickLadderTournamenStartGameAllCount = "ClickLadderTournamentModeStartGame.AllCount";
    public const string ClickLadderTournamenStartGame = "ClickLadderTournamentModeStartGame.";
    public const string FinishLadderTournamenGameAllCount = "FinishLadderTournamentModeGame.AllCount";
    public const string FinishLadderTournamenGame = "FinishLadderTournamentModeGame.";
    /// <summary>
    /// The 5v5 mode has only AllCount names and no prefix form.
    /// </summary>
    public const string ClickTeam5V5StartGameAllCount = "ClickTeam5V5ModeStartGame.AllCount";
    public const string FinishTeam5V5GameAllCount = "FinishTeam5V5ModeGame.AllCount";

    //=====================================结算界面
    public const string InterstitialAdvertAllRequest = "InterstitialAdvert.All.Request";
    public const string InterstitialAdvertAllFinish = "InterstitialAdvert.All.Finish";
    public const string InterstitialAdvertEndGameRequest = "InterstitialAdvert.EndGame.Request";
    public const string InterstitialAdvertEndGameFinish = "InterstitialAdvert.EndGame.Finish";
    /// <summary>
    /// These share the MoreMode segment: one name for the menu button and one for each selected
    /// mode.
    /// </summary>
    public const string ClickMoreMode = "MoreMode.ClickMoreMode";
    public const string SelectLadderTournamentMode = "MoreMode.SelectLadderTournamentMode";
    public const string SelectInfinitiMode = "MoreMode.SelectInfinitiMode";
    /// <summary>
    /// Subscription names sit under their own Subscriptions segment, even though they are listed
    /// with the end screen.
    /// </summary>
    public const string SubscriptionsTryUsePeriodCancel = "Subscriptions.TryUsePeriodCancel";
    public const string SubscriptionsBought = "Subscriptions.Bought";

    //=====================================新手引导
    public const string NoviceGuide1st = "NoviceGuide.1stStep";
    public const string NoviceGuide2nd = "NoviceGuide.2ndStep";
    public const string NoviceGuide3rd = "NoviceGuide.3rdStep";
    public const string NoviceGuide4th = "NoviceGuide.4thStep";
    public const string NoviceGuide5th = "NoviceGuide.5thStep";
    public const string NoviceGuideSkip = "NoviceGuide.SkipGuide";

    //=======================================活动
    public const string AchievementReceiveReward = "Achievement.ReceiveReward";
    public const string AchievementClickMainButton = "Achievement.ClickMainButton";


    
    //==================================游戏中
    public const string BattleClickExitButton = "Battle.ClickExitButton";//指游戏内左下角的退出
    public const string BattleClickInfinitiExitButton = "Battle.ClickInfinitiExitButton";//指游戏内左下角的退出
    /// <summary>
    /// This ends in an underscore, so appending 2 gives "Battle.DeathCount.Round_2".
    /// </summary>
    public const string BattleDeathCountInRound = "Battle.DeathCount.Round_";//本局玩家死亡次数
    public const string BattleDeathCountAllCount = "Battle.DeathCount.AllCount";//统计所有局玩家死亡次数
    public const string BattleReviveCountInRound = "Battle.ReviveCount.Round_"; //本局玩家复活次数
    /// <summary>
    /// The AllCount forms are complete names; only the Round_ forms need a suffix.
    /// </summary>
    public const string BattleReviveCountAllCount = "Battle.ReviveCount.AllCount"; //统计所有局玩家复活次数


    public const string FirstRenameSuccess = "FirstRename.SuccessRenaming";//首先重命名，意思是某个玩家修改游戏名字

    public const string SkillEffectUpgradeEffectFromEquipment = "SkillEffect.UpgradeEffectFromEquipment";//从来自装备提高技能效果

    public const string RewardTaskClickOpenButton = "RewardTask.ClickOpenButton";
    /// <summary>
    /// This ends in a dot for a suffix; RewardTaskFinishSubtasks also starts with this text, so a
    /// prefix match on "RewardTask.Finish." catches both.
    /// </summary>
    public const string RewardTaskFinish = "RewardTask.Finish.";
    public const string RewardTaskFinishSubtasks = "RewardTask.Finish.Subtasks.";
    public const string RewardTaskReceiveDailyRewardChest = "RewardTask.ReceiveDailyRewardChest";
    /// <summary>
    /// Another dot-ended prefix that takes a suffix.
    /// </summary>
    public const string ActivityTaskSingleDogReceive = "ActivityTask.SingleDog.Receive.";
}
