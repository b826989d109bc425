/*
 * Named accessors for MainConfig rows 1 to 6. Each one reads the row's StrValue through Get.
 * ReviveRmb and ReviveBillID parse that text as an invariant-culture integer and throw on anything
 * else.
 */
using System.Globalization;

/// <summary>
/// 配置：MainConfig 表里的值
/// </summary>
public static class Config
{
    public static string GongGaoUrl
    {
        get { return Get(1); }
    }

    public static string HuoDongJason
    {
        get { return Get(2); }
    }

    public static string AfterFirstExchange
    {
        get { return Get(3); }
    }

    public static string VipLoginHint
    {
        get { return Get(4); }
    }

    public static int ReviveRmb
    {
        get { return int.Parse(Get(5), CultureInfo.InvariantCulture); }
    }

    public static int ReviveBillID
    {
        get { return int.Parse(Get(6), CultureInfo.InvariantCulture); }
    }

    /// <summary>
    /// GetRow returns null for a missing row, so reading StrValue then throws.
    /// </summary>
    public static string Get(int id)
    {
        return CsvTable<MainConfig>.GetRow(id).StrValue;
    }
}
