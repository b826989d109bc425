/*
 * Static UI helpers for child lookup and reparenting, plus mapping of cost types and reward levels
 * to sprite names by array index.
 */
using UnityEngine;

/// <summary>
/// 界面通用方法
/// </summary>
public static class UIGlobal
{
    // 结算奖杯（按名次评级）
    public static string[] ResultCups = new string[] { "JiangBeiTong", "JiangBeiYin", "JiangBeiJin" };

    private static string[] PlayerLevels = new string[] { "PingJiC", "PingJiB", "PingJiA" };

    private static string[] CurrencySprites = new string[] { "IconJinBi", "IconZuanShi", "IconRMB" };

    public static void PopOut()
    {
        WindowPop.instance.PopOut();
    }

    public static T GetChildWidget<T>(Transform root, string path) where T : Component
    {
        return root.FindChild(path).GetComponent<T>();
    }

    public static void AddChild(Transform child, Transform parent)
    {
        // Setting parent keeps the world position, so only the scale is reset here.
        child.parent = parent;
        child.localScale = Vector3.one;
    }

    public static string GetCurrencySpriteName(int costType)
    {
        return CurrencySprites[costType];
    }

    /// <summary>
    /// rewardLevel is an array index, so only 0 to 2 are valid, in the same order as
    /// RewardInfo.RewardLevel.
    /// </summary>
    public static string GetPlayerLevel(int rewardLevel)
    {
        return PlayerLevels[rewardLevel];
    }
}
