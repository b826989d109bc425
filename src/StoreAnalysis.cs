/*
 * Splits the StoreItem table by CosumType into two lists. Coin and diamond offers go to an
 * exchange list sorted by ascending Count. Item types that are shown and that the saved store data
 * has not marked as bought go to a store list, and all other types are dropped.
 */
using System.Collections.Generic;

// 商店表格解析
public class StoreAnalysis
{
    // 兑换列表（金币、钻石）
    public List<StoreItem> exchanges;
    // 商店列表
    public List<StoreItem> stores;

    public StoreAnalysis()
    {
        exchanges = new List<StoreItem>(6);
        stores = new List<StoreItem>(6);
        Dictionary<int, StoreItem> table = CsvTable<StoreItem>.GetTable();
        StoreSave storeSave = Save.GetStoreData();
        foreach (KeyValuePair<int, StoreItem> pair in table)
        {
            PropType type = (PropType)pair.Value.CosumType;
            StoreItem item = pair.Value;
            switch (type)
            {
                case PropType.Coin:
                case PropType.Diamond:
                    exchanges.Add(item);
                    break;
                case PropType.Common:
                case PropType.Girl:
                case PropType.Car:
                case PropType.Pack:
                    // 已经购买过的消费品不再显示
                    if (item.IsShowInStore)
                    {
                        string key = pair.Key.ToString();
                        // The table key as text must match the key StoreSave.Save builds from the
                        // bought id.
                        if (!storeSave.purchasedNonCosums.ContainsKey(key))
                        {
                            stores.Add(item);
                        }
                    }
                    break;
            }
        }
        // 按数量排序
        exchanges.Sort(CompareByCount);
    }

    private static int CompareByCount(StoreItem one, StoreItem other)
    {
        return one.Count.CompareTo(other.Count);
    }
}
