/*
 * Saved record of bought store items, keyed by id text. Save adds an id once; a repeat is only
 * logged and leaves the entry unchanged.
 */
using System.Collections.Generic;

public class StoreSave : SaveBase
{

    //记录已经购买过的消费品的id
    public Dictionary<string, bool> purchasedNonCosums;

    // 初始化
    public override void Init()
    {
        base.Init();
        purchasedNonCosums = new Dictionary<string, bool>();
    }
    // 保存购买过的id
    public void Save(int id)
    {
        string key = id.ToString();
        if (purchasedNonCosums.ContainsKey(key))
        {
            UnityEngine.Debug.Log("不能重复购买相同的消费品id： " + key);
        }
        else
        {
            purchasedNonCosums.Add(key, true);
        }
    }
}
