/*
 * Currency, recharge, VIP and prop save data. Cost deducts only when the balance covers the amount
 * and reports success through succeed; any other case, RMB included, leaves balances unchanged and
 * succeed false. Earn adds to Coin or Diamond only.
 */
using System.Collections.Generic;

/// <summary>
/// 背包：金币、钻石、充值、VIP、道具
/// </summary>
public class PackData : SaveBase
{
    public int CoinCount;
    public int DiamondCount;
    // 累计充值（人民币）
    public float rmb;
    public int vipLevel;
    public bool isFirstExchange = true;
    // 道具ID -> 数量
    public Dictionary<int, int> props = new Dictionary<int, int>();

    public bool isVip
    {
        // Any level above 0 counts as VIP.
        get { return vipLevel > 0; }
    }

    public void Cost(MoneyType type, int cost, out bool succeed)
    {
        succeed = false;
        if (type == MoneyType.Coin && CoinCount >= cost)
        {
            CoinCount -= cost;
            succeed = true;
        }
        else if (type == MoneyType.Diamond && DiamondCount >= cost)
        {
            DiamondCount -= cost;
            succeed = true;
        }
    }

    public void Earn(MoneyType type, int count)
    {
        if (type == MoneyType.Coin)
        {
            CoinCount += count;
        }
        else if (type == MoneyType.Diamond)
        {
            DiamondCount += count;
        }
    }

    public void PickProp(int propID, int count)
    {
        int have;
        // A prop seen for the first time starts from 0: picking 3 of a new prop stores 3, and a
        // negative count subtracts.
        props.TryGetValue(propID, out have);
        props[propID] = have + count;
    }
}
