/// <summary>
/// Collects user property names as string constants; every value starts with Prop_, which keeps
/// them distinct from the event names even where the C# names match.
/// </summary>
public class SwrveAnalyticsProperties
{
    public const string UserLevel = "Prop_UserLevel";
    public const string GameRound = "Prop_GameRound";//基础玩法正在进行的游戏第几轮
    public const string InfinitiGameRound = "Prop_InfinitiGameRound";//无尽模式正在进行的游戏第几轮
    public const string LadderTournamenGameRound = "Prop_LadderTournamenGameRound";//天梯赛正在进行的游戏第几轮
    public const string EquipmentCount = "Prop_EquipmentCount";
    public const string ClickSeniorChestAdvert = "Prop_ClickSeniorChestAdvert";//点击看视频获取高级宝箱
    public const string ClickDoubleGoldAdvert = "Prop_ClickDoubleGoldAdvert";//点击加倍金币
    public const string ClickTripleTimeRewardAdvert = "Prop_ClickTripleTimeRewardAdvert";//点击伺服器的三倍每日奖励
    public const string ClickMainBuffAdvert = "Prop_ClickMainBuffAdvert";//点击看视频获取主要的buff
    public const string ClickEquipmentAttemptAdvert = "Prop_ClickEquipmentAttemptAdvert";//点击商店试装
    public const string ClickAllVideoAdvert = "Prop_ClickAllVideoAdvert";//合计频广告次数

    /// <summary>
    /// The chest purchase names mirror the BuyChest events, using Prop_ in place of the dotted
    /// path.
    /// </summary>
    public const string BuyRareChest = "Prop_BuyRareChest";
    public const string BuyEpicChest = "Prop_BuyEpicChest";
    public const string BuyLegendaryChest = "Prop_BuyLegendaryChest";
    public const string BuyAllChest = "Prop_BuyAllChest";
    /// <summary>
    /// This ends in an underscore, so appending 4 gives "Prop_PlayerRanking_Round_4".
    /// </summary>
    public const string PlayerRankingForRound = "Prop_PlayerRanking_Round_";

    public const string RequestEndGameInterstitialAdvert = "Prop_RequestEndGameInterstitialAdvert";//请求结算展示的视频广告
    /// <summary>
    /// Uses the same Round_ prefix form as PlayerRankingForRound, with one name per mode.
    /// </summary>
    public const string PlayerInfinitiModeRankingForRound = "Prop_PlayerInfinitiModeRanking_Round_";//无尽模式
    public const string PlayerLadderTournamentModeRankingForRound = "Prop_PlayerLadderTournamentModeRanking_Round_";//天梯赛

    public const string RenewalSubscriptionsCount = "Prop_RenewalSubscriptionsCount";//续费6元订阅次数
    public const string SubscriptionsActive = "Prop_SubscriptionsActive"; ////6元订阅玩家激活的天数


    /// <summary>
    /// Property versions of the start-game click names, without the AllCount or dot-prefix forms
    /// the event names use.
    /// </summary>
    public const string ClickStartGame = "Prop_ClickStartGame";
    public const string ClickInfinitiStartGame = "Prop_ClickInfinitiStartGame";
    public const string ClickLadderTournamentStartGame = "Prop_ClickLadderTournamentStartGame";

    public const string AverageFrameNumber = "Prop_AverageFrameNumber";//玩家在游戏中的平均帧数
}
