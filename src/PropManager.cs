/*
 * GetPack collects the PackContent rows with the given PackID into PropInfo entries. It returns
 * null, not an empty list, when no row matches.
 */
using System.Collections.Generic;

public class PropInfo
{
    public int PropId;
    public int PropCount;
}

/// <summary>
/// 礼包内容（PackContent 表）
/// </summary>
public static class PropManager
{
    public static List<PropInfo> GetPack(int packID)
    {
        List<PropInfo> pack = null;
        foreach (PackContent row in CsvTable<PackContent>.GetTable().Values)
        {
            if (row.PackID == packID)
            {
                if (pack == null)
                {
                    pack = new List<PropInfo>();
                }
                PropInfo info = new PropInfo();
                info.PropId = row.PropID;
                info.PropCount = row.PropCount;
                pack.Add(info);
            }
        }
        return pack;
    }
}
