using System.Collections.Generic;

/// <summary>
/// 一场比赛的奖励
/// </summary>
public class RewardInfo
{
    public int CoinBase;
    public int CoinGather;
    // 名次评级：0 铜 1 银 2 金
    public int RewardLevel;
    public bool isMaxLevel;
    public string result;
    // 宝箱
    public List<RewardProp> PropList = new List<RewardProp>();
}

/// <summary>
/// 一个宝箱：Id 是宝箱道具，PropList 是里面的东西
/// </summary>
public class RewardProp
{
    public int Id;
    public List<PropInfo> PropList = new List<PropInfo>();
}
